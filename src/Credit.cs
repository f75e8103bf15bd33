using UnityEngine;

public class Credit : MonoBehaviour {

    RectTransform rectTrans;
    public float speed;

	// Use this for initialization
	void Awake () 
    {
        rectTrans = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        rectTrans.anchoredPosition3D += Vector3.up * speed * Time.deltaTime;
        // Loops the credits. Past 950 units up, they restart from zero.
        if (rectTrans.anchoredPosition3D.y > 950)
            rectTrans.anchoredPosition3D = Vector3.zero;
	}
}
