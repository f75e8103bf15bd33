/*
 * Holds the per-run score (pumpkins and coins earned) and the player's coin total in anti-cheat
 * ints, and shows pickup effects and the win canvas. On CharacterInteract.gameOver it saves the
 * coins and the pumpkin record, then may offer a rate prompt. Coin effects come from a pool of
 * five instances made in Awake. The item, pumpkin and enemy effects are single objects, reused by
 * switching them off and on at the new spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SA.Common.Pattern;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameController : MonoBehaviour {

	ObscuredInt bestPumpkin;

	[SerializeField]
	ObscuredInt pumpkin = 0,
				   coinEarned = 0,totalCoin = 0;
	public GameObject effectCoin,effectGetItem,effectGetPumpkin,
					  effectEnemyDisapear;
	public Text totalCoinText;
	public GameObject canvasWin;
	List<GameObject> listCoinEffect = new List<GameObject>();

	private string rateText = "If you enjoy this game, please take a moment to rate it. Thanks for your support!";
	private string rateUrl = "market://details?id=com.pelvetro.game.zombie.HalloweenRunning";


	public ObscuredInt Pumpkin {
		get {
			return pumpkin;
		}
		set {
			pumpkin = value;
		}
	}

	public ObscuredInt CoinEarned {
		get {
			return coinEarned;
		}
		set {
			coinEarned = value;
		}
	}

	public ObscuredInt TotalCoin {
		
		get {
			return totalCoin;
		}
		set {
			totalCoin = value;
		}
	}

	void Awake()
	{
		// The scene index minus 2 gives the level number used in analytics and in
		// SaveDataOnGameOver's pumpkin key.
		Singleton<AndroidGoogleAnalytics>.Instance.SendView("Gameplay level " + (Application.loadedLevel - 2));
		if(!ObscuredPrefs.HasKey("Pumpkin" + Application.loadedLevel))
		{
			ObscuredPrefs.SetInt("Pumpkin" + Application.loadedLevel,0);
			bestPumpkin = 0;
		}
		else
		{
			bestPumpkin = ObscuredPrefs.GetInt("Pumpkin" + Application.loadedLevel);
		}
		GenerateCoinEffect();
		CharacterInteract.gameOver += SaveDataOnGameOver;
		// totalCoin is shown live as coins are picked up, but the saved total only changes on game
		// over, from coinEarned.
		totalCoin = ObscuredPrefs.GetInt("TotalCoin");	
		totalCoinText.text = totalCoin.ToString();
	}

	void Start()
	{
		SoundManager.soundManager.LoadedNewScene();
	}

	void GameOver()
	{
		if(pumpkin > bestPumpkin)
		{
			bestPumpkin = pumpkin;
			ObscuredPrefs.SetInt("Pumpkin" + Application.loadedLevel,bestPumpkin);
		}
			
	}
	void GenerateCoinEffect()
	{
		// If all five pooled effects are still active when another coin is taken, that coin shows
		// no effect but is still counted.
		for(int i = 0; i < 5; i++)
		{
			GameObject go = Instantiate(effectCoin);
			listCoinEffect.Add(go);
		}
	}

	public void ShowTakeItemEffect(Transform pos)
	{
		// Switching off first restarts the effect even if it is still playing from an earlier
		// pickup.
		effectGetItem.SetActive(false);
		effectGetItem.transform.position = pos.position;
		effectGetItem.SetActive(true);
	}

	public void ShowGetPumpkinEffect(Transform pos)
	{
		effectGetPumpkin.SetActive(false);
		effectGetPumpkin.transform.position = pos.position;
		effectGetPumpkin.SetActive(true);
	}

	public void ShowEnemyDisapearEffect(Transform pos)
	{
		effectEnemyDisapear.SetActive(false);
		effectEnemyDisapear.transform.position = pos.position;
		effectEnemyDisapear.SetActive(true);
	}

	public void ShowCoinEffect(Transform pos)
	{
		coinEarned += 1;
		totalCoin += 1;
		totalCoinText.text = totalCoin.ToString();
		for(int i = 0; i < listCoinEffect.Count; i++)
		{
			if(!listCoinEffect[i].activeSelf)
			{
				listCoinEffect[i].transform.position = pos.position;
				listCoinEffect[i].SetActive(true);
				break;
			}

			
		}
	}

	public IEnumerator FinishLevel()
	{
		yield return new WaitForSeconds(1);
		canvasWin.SetActive(true);
	}

	void SaveDataOnGameOver(bool win)
	{
		// A win and a loss both add this run's coins to the stored total, but the pumpkin record
		// is raised only on a win that beats it.
		ObscuredPrefs.SetInt("TotalCoin", ObscuredPrefs.GetInt("TotalCoin") + coinEarned);
		if( win && pumpkin > ObscuredPrefs.GetInt("Pumpkin" + (Application.loadedLevel - 2)) )
		{
			ObscuredPrefs.SetInt("Pumpkin" + (Application.loadedLevel - 2),pumpkin);
		}
		ObscuredPrefs.Save();
		SoundManager.soundManager.SetGamePlayMusic(false);
		ShowRatePopUp();
	}
	void ShowRatePopUp()
	{
		// The prompt shows on launches that are multiples of 5, from scene 4 on, until the player
		// rates or declines; REMIND leaves the flag unset, so it can return.
		if(ObscuredPrefs.GetInt("PlayTime") % 5 == 0 && !ObscuredPrefs.GetBool("GameRated"))
		{
			
			
			if(Application.loadedLevel < 4)
				return;
			
			AndroidRateUsPopUp popup =  AndroidRateUsPopUp.Create("Rate Us",rateText,rateUrl);
			popup.ActionComplete += onRatePopUpClose;
		}
		
	}

	void onRatePopUpClose(AndroidDialogResult result)
	{
		switch(result) {
		case AndroidDialogResult.RATED:
			ObscuredPrefs.SetBool("GameRated",true);
			break;
		case AndroidDialogResult.REMIND:
			break;
		case AndroidDialogResult.DECLINED:
			ObscuredPrefs.SetBool("GameRated",true);
			break;
		} 
	}
}
