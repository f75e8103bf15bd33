/*
 * Flies a collected pumpkin to a UI anchor, multiplying its speed by 1.1 each frame. On arrival it
 * adds one to GameController's count, updates the UI and hides itself. OnEnable first lifts it by
 * 0.5 each time it is enabled.
 */
using UnityEngine;

public class PumpkinMoveTo : MonoBehaviour {

	public Transform moveToPosition;
	public float speed;
	Transform trans;
	public UIPumpkin uiPumpkin;
	public GameController gcScript;
	// Use this for initialization
	void Awake () 
	{
		trans = transform;
	}
	void OnEnable()
	{
		trans.position += Vector3.up * 0.5f;
	}
	// Update is called once per frame
	void Update () 
	{
		trans.position = Vector3.MoveTowards(trans.position,moveToPosition.position,speed * Time.deltaTime);
		// The growth compounds: after 10 frames the speed is about 2.6 times its start value.
		speed *= 1.1f;
		if(trans.position == moveToPosition.position)
		{
			gcScript.Pumpkin++;
			uiPumpkin.ShowOnUI(gcScript.Pumpkin);
			gcScript.ShowGetPumpkinEffect(trans);
			gameObject.SetActive(false);
		}
	}

	void OnBecameInvisible()
	{
		Destroy(this);
	}

}
