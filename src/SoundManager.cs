/*
 * Serves as the single audio hub that survives scene loads. Awake publishes the instance through
 * the static soundManager and reads the SoundOn and MusicOn preferences; short effects go through
 * MakeSound, which plays them only while soundOn, and looping audio such as warning, rock, menu,
 * waiting and gameplay music is started and stopped by toggling GameObjects. LoadedNewScene
 * chooses music by scene index, and SwitchMode flips the flags in memory.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SoundManager : MonoBehaviour {
    /// <summary>
    /// Each Awake overwrites this, so Home spawns a copy only when no object tagged SoundManager
    /// exists.
    /// </summary>
    public static SoundManager soundManager;
    private AudioSource audioSource;
    public AudioClip powerUpSound;
    public AudioClip brokenSound;
    public AudioClip runSound;
    public AudioClip jump1Sound;
    public AudioClip jump2Sound;
    public AudioClip sliceSound;
    public AudioClip addManyCoinSound;
    public AudioClip dieSound;
    public AudioClip winSound;
    public AudioClip dieOfHitSound;
    public AudioClip loseSound;
    public AudioClip buySuccessSound;
    public AudioClip coinCollectSound;
    public AudioClip frogSound;
    public AudioClip magnetSound;
    public AudioClip waterSound;
    public AudioClip stepSound;
    public AudioClip clickSound;
    public AudioClip[] pumpkinWin;
    private bool soundOn;
    private bool musicOn;
    public GameObject rockSoundObj;
    public GameObject menuSoundObj;
    public GameObject waitingSoundObj;
    public GameObject[] gameplayMusicObj;
    public GameObject warningObj;

    void Awake() {
        soundManager = this;
        audioSource = GetComponent<AudioSource>();
        soundOn = ObscuredPrefs.GetBool("SoundOn");
        musicOn = ObscuredPrefs.GetBool("MusicOn");
        // Keeps the object across scene loads, so the static reference stays valid after
        // Application.LoadLevel.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start() {
        if(musicOn) {menuSoundObj.SetActive(true);}
    }
    
    public void MakePowerUpSound() {
        MakeSound(powerUpSound);
    }
    
    public void MakeBrokenSound() {
        MakeSound(brokenSound);
    }
    
    public void MakeJump1Sound() {
        MakeSound(jump1Sound);
    }
    
    public void MakeDieOfHitSound() {
        MakeSound(dieOfHitSound);
    }
    
    /// <summary>
    /// Only the start checks soundOn; the stop does not, so a warning running when sound was
    /// switched off can still be ended.
    /// </summary>
    public void StartWarningSound() {
        if(soundOn) {warningObj.SetActive(true);}
    }
    
    public void StopWarningSound() {
        warningObj.SetActive(false);
    }
    
    public void MakeStepSound() {
        MakeSound(stepSound);
    }
    
    public void MakeWinSound() {
        MakeSound(winSound);
    }
    
    public void MakeLoseSound() {
        // Losing also silences any warning loop still playing.
        MakeSound(loseSound);
        GameoverEvent();
    }
    
    public void GameoverEvent() {
        if(warningObj.activeSelf) {warningObj.SetActive(false);}
    }
    
    public void MakeJump2Sound() {
        MakeSound(jump2Sound);
    }
    
    public void MakeCoinCollectSound() {
        MakeSound(coinCollectSound);
    }
    
    /// <summary>
    /// i must be a valid index into pumpkinWin.
    /// </summary>
    public void MakePumpkinWinSound(int i) {
        MakeSound(pumpkinWin[i]);
    }
    
    public void MakeWaterSound() {
        MakeSound(waterSound);
    }
    
    public void MakeFrogSound() {
        MakeSound(frogSound);
    }
    
    public void MakeBuySuccessSound() {
        MakeSound(buySuccessSound);
    }
    
    public void MakeMagnetSound() {
        MakeSound(magnetSound);
    }
    
    public void MakeClickSound() {
        MakeSound(clickSound);
    }
    
    public void MakeManyCoinSound() {
        MakeSound(addManyCoinSound);
    }
    
    void MakeSound(AudioClip originalClip) {
        // PlayOneShot lets clips overlap on the one AudioSource; the Stop in LoadedNewScene cuts
        // any still playing.
        if(soundOn) {audioSource.PlayOneShot(originalClip);}
    }
    
    public void StartRockSound() {
        if(soundOn) {rockSoundObj.SetActive(true);}
    }
    
    public void StopRockSound() {
        if(rockSoundObj.activeSelf) {rockSoundObj.SetActive(false);}
    }
    
    /// <summary>
    /// Mode 1 toggles music and applies it to the current scene: scenes 0 to 2 use the menu loop,
    /// later scenes the gameplay tracks; mode 2 toggles effects; other values only click. The click
    /// comes after the toggle, so switching effects on is heard and switching them off is silent.
    /// </summary>
    public void SwitchMode(int modeNumber) {
        switch (modeNumber) {
        case 1:
            musicOn = !musicOn;
            switch (Application.loadedLevel)
            {
                case 0:
                case 1:
                case 2:
                    menuSoundObj.SetActive(musicOn);
                    break;
                default:
                    SetGamePlayMusic(musicOn);
                    break;
            }
            break;
        case 2:
            soundOn = !soundOn;
            break;
        default:
            break;
        }
        MakeClickSound();
    }
    
    /// <summary>
    /// Scene 0 gets the menu loop, scenes 1 and 2 the waiting loop and later scenes a gameplay
    /// track; with music off nothing is switched.
    /// </summary>
    public void LoadedNewScene() {
        audioSource.Stop();
        switch (Application.loadedLevel) {
        case 0:
            if(musicOn) {
                menuSoundObj.SetActive(true);
                waitingSoundObj.SetActive(false);
                SetGamePlayMusic(false);
            }
            break;
        case 1:
        case 2:
            if(musicOn) {
                menuSoundObj.SetActive(false);
                waitingSoundObj.SetActive(true);
                SetGamePlayMusic(false);
            }
            break;
        default:
            if(musicOn) {
                SetGamePlayMusic(true);
                menuSoundObj.SetActive(false);
                waitingSoundObj.SetActive(false);
            }
            break;
        }
    }
    
    /// <summary>
    /// With false, every gameplay track is turned off. With true, the first active track is
    /// replaced by the next one, wrapping to the start: with three tracks and index 2 active, index
    /// 0 plays. If none is active a random one starts; Random.Range with ints excludes the upper
    /// bound.
    /// </summary>
    public void SetGamePlayMusic(bool gameplayScene) {
        if(!gameplayScene) {
            for (int i = 0; i < gameplayMusicObj.Length; i++)
            {
                gameplayMusicObj[i].SetActive(false);
            }
            return;
        }
        for (int i = 0; i < gameplayMusicObj.Length; i++)
        {
            if(gameplayMusicObj[i].activeSelf) {
                gameplayMusicObj[i].SetActive(false);
                i++;
                if(i >= gameplayMusicObj.Length) {i = 0;}
                gameplayMusicObj[i].SetActive(true);
                return;
            }
        }
        gameplayMusicObj[Random.Range(0,gameplayMusicObj.Length)].SetActive(true);
    }
}
