/*
 * Hashes six Animator names once in Awake and keeps the integers in public fields, so callers can
 * pass them instead of strings.
 */
using UnityEngine;

public class AnimatorHashIDs : MonoBehaviour {
	[HideInInspector]public int run;
	[HideInInspector]public int jump1;
	[HideInInspector]public int jump2;
	[HideInInspector]public int fall;
	[HideInInspector]public int die;
	[HideInInspector]public int slice;

	/// <summary>
	/// Each field stays 0 until Awake runs.
	/// </summary>
	void Awake ()
	{
		run = Animator.StringToHash("Run");
		jump1 = Animator.StringToHash("Jump1");
		jump2 = Animator.StringToHash("Jump2");
		fall = Animator.StringToHash("Fall");
		slice = Animator.StringToHash("Slice");
		die = Animator.StringToHash("Die");
	}
}
