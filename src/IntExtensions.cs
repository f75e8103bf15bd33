public static class IntExtensions
{
	/// <summary>
	/// Strings for 0 to 99 are made once, so the counters that change every frame don't build new
	/// ones.
	/// </summary>
	static readonly string[] lookup = new string[100];

	static IntExtensions()
	{
		for (int i = 0; i < lookup.Length; i++)
			lookup[i] = i.ToString();
	}

	public static string ToStringLookup(this int value)
	{
		if (value >= 0 && value < lookup.Length)
			return lookup[value];
		return value.ToString();
	}
}
