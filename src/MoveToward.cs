/*
 * Pulls an item toward a target transform with speed growing every frame, and on arrival runs the
 * item's pickup handler as if it had been touched. While visible, it listens to the collector's
 * stopAttractCoin event; when that fires, the pull stops and FlyIdle's hovering resumes from the
 * current spot.
 */
using UnityEngine;

public class MoveToward : MonoBehaviour {

	public Transform destPos;
	public float speed;
	Transform trans;
	public CoinCollector coinCollector;
	public EffectOnTaken effectOnTaken;
	public FlyIdle flyIdle;
	// Use this for initialization
	void Awake () 
	{
		trans = transform;
	}
	// Update is called once per frame
	void Update () 
	{
		trans.position = Vector3.MoveTowards(trans.position,destPos.position,Time.deltaTime * speed);
		// Speed grows by 0.5 per frame, not per second, so the pull speeds up faster at higher
		// frame rates.
		speed += 0.5f;
		if(trans.position == destPos.position)
		{
			effectOnTaken.OnTriggerEnter2D();
		}
	}

	void OnBecameVisible()
	{
		coinCollector.stopAttractCoin += StopBeingAttracted;
	}

	void OnBecameInvisible()
	{
		// Unsubscribing before Destroy keeps the event from calling this component after it is
		// gone.
		coinCollector.stopAttractCoin -= StopBeingAttracted;
		enabled = false;
		Destroy(this);
	}

	void StopBeingAttracted()
	{
		Destroy(GetComponent<CheckForAttracted>());
		enabled = false ;
		flyIdle.Start();
		flyIdle.enabled= true;
	}
}
