/// <summary>
/// The pickup kinds given to EffectOnTaken; CC is the magnet.
/// </summary>
public enum Item
{
	COIN,
	LAK,
	PUMPKIN,
	STAR,
	CC
}
