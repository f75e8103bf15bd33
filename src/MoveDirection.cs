/*
 * Slides an object left or right in local space at a constant speed. When disableOnInvisible is
 * set, the object is deactivated on leaving view, and the component is enabled again on entering
 * it.
 */
using UnityEngine;

public class MoveDirection : MonoBehaviour {

	public Direction direction;
	Transform trans;
	public float speed;
	Vector3 destination;
	public bool disableOnInvisible;

	// Use this for initialization
	void Awake () 
	{
			trans = transform;
	}

	void Start()
	{
		switch(direction)
		{
		case Direction.LEFT:
			// A point 1000 units away serves as a target that is not reached in play, so the
			// object just keeps moving.
			destination = trans.localPosition + Vector3.left * 1000;
			break;
		case Direction.RIGHT:
			destination = trans.localPosition + Vector3.right * 1000;
			break;
		}
	}
	// Update is called once per frame
	void Update () 
	{

			trans.localPosition = Vector3.MoveTowards(trans.localPosition,destination,speed * Time.deltaTime);

	}

	void OnBecameVisible()
	{
		if(disableOnInvisible)
			enabled = true;
	}

	void OnBecameInvisible()
	{
		if(disableOnInvisible)
			gameObject.SetActive(false);
	}
}
