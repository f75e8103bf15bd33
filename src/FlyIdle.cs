/*
 * Bobs an object up and down around its starting local position at a fixed speed. Each time the
 * current target is reached, the target flips to the other side.
 */
using UnityEngine;

public class FlyIdle : MonoBehaviour {

	public float speed;
	Transform trans;
	Vector3 originPos;
	Vector3 destPos;
	public float offsetY;
	Animator anim;
	// Use this for initialization
	void Awake () 
	{
		trans = transform;
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// Public so that MoveToward can re-anchor the bobbing at the item's current position when an
	/// attraction is cancelled.
	/// </summary>
	public void Start () 
	{
		originPos = trans.localPosition;
		destPos = originPos + Vector3.up * offsetY;
	}
	
	// Update is called once per frame
	void Update () 
	{
		trans.localPosition = Vector3.MoveTowards(trans.localPosition,destPos,speed * Time.deltaTime);
		if(trans.localPosition == destPos)
		{
			SetDestPos();
		}
	}

	void SetDestPos()
	{
		// Alternates targets: with origin y 0 and offsetY 0.3 the targets run 0.3, −0.3, 0.3, and
		// so on.
		destPos = destPos.y > originPos.y? originPos - Vector3.up * offsetY : originPos + Vector3.up * offsetY;
	}

	void OnBecameVisible()
	{
		enabled = true;
		anim.enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
		// Leaving view destroys the whole object, so a hovering item that scrolls off screen is
		// gone for good.
		Destroy(gameObject);
	}

}
