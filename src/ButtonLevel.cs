using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonLevel : MonoBehaviour {
    public GameObject[] slotStar;
    public GameObject lockLevel;
    public Button buttonLevel;
    [SerializeField]
    private ObscuredInt level = 0;
    
    /// <summary>
    /// A level unlocks when the previous level's Pumpkin key is above zero.
    /// </summary>
    void Awake() {
        //Check the lock level
        if(ObscuredPrefs.GetInt("Pumpkin"+ (level -1)) > 0) {
            lockLevel.SetActive(false);
            buttonLevel.enabled = true;
        } else {return;}//if the level is still locked, don't need to show the stars on pumpkin

        //show the score on pumpkin
        for (int i = 0; i < ObscuredPrefs.GetInt("Pumpkin" + level); i++)
        {
            // The stored count for this level sets how many stars show, so slotStar needs at least
            // that many entries.
            slotStar[i].SetActive(true);
        }
    }
}
