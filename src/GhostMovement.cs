/*
 * Moves an object at constant speed from its spawn to an offset point, then hands over to
 * MoveDirection. Separately, the object hides itself 2.5 seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class GhostMovement : MonoBehaviour {

	public Vector3 destTop;
	Transform trans;
	public float speed;

	// Use this for initialization
	void Awake () 
	{
		trans = transform;
		// destTop is entered as an offset and becomes a world point here: an offset of (0, 2, 0)
		// from (5, 1, 0) gives (5, 3, 0).
		destTop += trans.position;
	}
	
	IEnumerator Start () 
	{
		yield return new WaitForSeconds(2.5f);
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		trans.position = Vector3.MoveTowards(trans.position,destTop,speed * Time.deltaTime);
		if(trans.position == destTop)
		{
			enabled = false;
			GetComponent<MoveDirection>().enabled = true;
		}
	}
}
