/*
 * Reacts to a trigger contact according to the item kind set in the inspector. Coins add to the
 * count through GameController, two item kinds call into CharacterState, and pumpkins hand off to
 * PumpkinMoveTo instead of disappearing. MoveToward also calls this handler directly when an
 * attracted item reaches its target.
 */
using UnityEngine;

public class EffectOnTaken : MonoBehaviour {

	public GameController gcScript;
	public Item whichItem;
	public CharacterState cmScript;
	public CharacterInteract ciScript;

	
	public void OnTriggerEnter2D()
	{
		switch(whichItem)
		{
		case Item.COIN:
			gcScript.ShowCoinEffect(transform);
			SoundManager.soundManager.MakeCoinCollectSound();
			gameObject.SetActive(false);
			break;
		case Item.LAK:
			cmScript.StopAllCoroutines();
			cmScript.EffectTransform();
			gameObject.SetActive(false);
			SoundManager.soundManager.MakePowerUpSound();
			break;
		case  Item.PUMPKIN:
			gcScript.ShowGetPumpkinEffect(transform);
			// The pumpkin stays active: hovering stops, and PumpkinMoveTo flies it to the UI,
			// where it is counted and hidden.
			GetComponent<FlyIdle>().enabled = false;
			GetComponent<PumpkinMoveTo>().enabled = true;
			SoundManager.soundManager.MakePowerUpSound();
			break;
		case Item.STAR:
			cmScript.StopAllCoroutines();
			cmScript.GotStar();
			gcScript.ShowTakeItemEffect(transform);
			SoundManager.soundManager.MakePowerUpSound();
			gameObject.SetActive(false);
			break;
		case Item.CC:
			gcScript.ShowTakeItemEffect(transform);
			SoundManager.soundManager.MakeMagnetSound();
			gameObject.SetActive(false);
			break;
		}
	}

	void OnBecameInvisible()
	{
		// Only this component is removed once off screen, so the GameObject stays but can no
		// longer be collected through it.
		Destroy(this);
	}
}
