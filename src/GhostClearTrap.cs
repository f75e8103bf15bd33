/*
 * When a collider tagged Hunter touches the trap, it hides that object, plays the enemy-vanish
 * effect at its spot and hides the trap too, so each trap clears one hunter.
 */
using UnityEngine;

public class GhostClearTrap : MonoBehaviour {

	public GameController gcScript;
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag("Hunter"))
		{
			ClearObj(col);
		}
		
	}
	
	void ClearObj(Collider2D col)
	{
		
		col.gameObject.SetActive(false);
		gcScript.ShowEnemyDisapearEffect(col.transform);
		gameObject.SetActive(false);
		
	}
}
