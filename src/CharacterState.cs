/*
 * Runs the player's movement state machine: Update checks the ground and dispatches on state,
 * while keyboard input and the Pointer methods change state, apply jump forces and resize the
 * collider. EffectTransform starts ChangeBody for a timed big body, and GotStar starts FlyTimeOver
 * for a timed flight. Both show a countdown by tweening a value into ShowTimeText.
 * CharacterInteract reads isSmall to decide whether a contact kills, and OnGameover hides the
 * slide effect and countdown when that class raises gameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterState : MonoBehaviour
{
    [SerializeField] AnimatorHashIDs animHashIDs;
    /// <summary>
    /// Upward force for every jump. The pointer and double-jump paths zero vertical velocity first,
    /// so each of those jumps starts from the same speed.
    /// </summary>
    Vector2 jumpForce = new Vector2(0f, 650f);
    /// <summary>
    /// Smaller flap force, used only in FLY state.
    /// </summary>
    Vector2 flyForce = new Vector2(0f, 300f);

    private BoxCollider2D box2D;
    public TextMesh timeText;
    private Transform playerTrans;
    private Animator anim;
    private Rigidbody2D playerRigid;
    private float valueTime;

    /// <summary>
    /// Seconds the FLY state lasts; also the starting value and length basis of its countdown
    /// tween.
    /// </summary>
    [SerializeField] ObscuredFloat flyDurationTime = 0f;

    [HideInInspector]
    public bool isSmall = true;
    [HideInInspector]
    public PlayerState state;

    public Sprite[] spriteHead;
    public Image imageHeadPos;
    public GameObject effectLandingSmoke;
    private SkeletonAnimator skeAnim;

    public float transformDuration;

    public RuntimeAnimatorController phuThuyAC;
    public RuntimeAnimatorController littleBoyAC;
    public RuntimeAnimatorController bigBoyAC;
    public GameObject effectSlice;
    public GameObject effectJump1;
    public GameObject effectJump2;
    public GameObject effectTransform;
    public GameObject effectDuoiChoi;
    public SkeletonDataAsset dataSetSmallChar;
    public SkeletonDataAsset dataSetBigChar;
    public SkeletonDataAsset dataSetFly;
    /// <summary>
    /// Remembers a held slide press, so that landing from JUMP1, JUMP2 or FALL goes straight into
    /// SLICE.
    /// </summary>
    private bool pressSlice = false;
    /// <summary>
    /// Recomputed at the top of every Update. The Pointer methods read the value left by the last
    /// Update.
    /// </summary>
    private bool grounded = false;
    public LayerMask groundLayer;

    void Awake()
    {
        box2D = GetComponent<BoxCollider2D>();
        playerTrans = transform;
        playerRigid = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        skeAnim = GetComponent<SkeletonAnimator>();
        // SetSkin indexes spriteHead with skinNumber - 1, so the saved value must lie in
        // 1..spriteHead.Length.
        SetSkin(ObscuredPrefs.GetInt("SelectedSkin")); 
        CharacterInteract.gameOver += OnGameover;
    }
	// Use this for initialization
	void Start () 
    {
        state = PlayerState.RUN;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Circle of radius 0.4 around the pivot, tested against groundLayer.
        grounded = Physics2D.OverlapCircle(playerTrans.position , 0.4f, groundLayer);
        switch (state)
        {
            case PlayerState.RUN:
                RunState();
                break;

            case PlayerState.JUMP1:
                Jump1State();
                break;
            
            case PlayerState.JUMP2:
                Jump2State();
                break;
            
            // DIE has no per-frame behaviour.
            case PlayerState.DIE:
                break;
            
            case PlayerState.SLICE:
                SliceState();
                break;
            
            case PlayerState.FALL:
                FallState();
                break;
                
            case PlayerState.FLY:
                FlyState();
                break;
        }
	}
    /// <summary>
    /// Makes the body big, even when it already is, runs a countdown, then after transformDuration
    /// plus 0.5 s swaps it back to small.
    /// </summary>
    public IEnumerator ChangeBody()
    {
        // Cleared so that a slide press held before the swap doesn't turn the next landing into a
        // slide.
        pressSlice = false;
        yield return new WaitForSeconds(0.2f);
        isSmall = false;
        // The big body gets the 2 by 7.2 collider; the slide effect shows only when grounded.
        SetBigDataSkin();
        if (grounded)
            effectSlice.SetActive(true);
        
        if (grounded)
        {
            anim.SetTrigger(animHashIDs.run);
            state = PlayerState.RUN;
        }
        else
        {
            anim.SetTrigger(animHashIDs.jump1);
            SoundManager.soundManager.MakeJump1Sound();
            state = PlayerState.JUMP1;
        }
        timeText.gameObject.SetActive(true);
        valueTime = transformDuration;
        // Stops running iTweens, so an earlier countdown from this method or FlyTimeOver stops
        // writing the text; any exception is ignored.
        try { iTween.Stop(); } catch { }
        // Tweens the shown value from transformDuration to 0 over one second longer, calling
        // ShowTimeText on each update. With transformDuration 5, the value runs from 5 to 0 over 6
        // s, while the body reverts 5.5 s after the tween starts.
        Hashtable ht = iTween.Hash("from", valueTime, "to", 0, "time", transformDuration + 1, "onupdate", "ShowTimeText");
        iTween.ValueTo(gameObject, ht);
        yield return new WaitForSeconds(transformDuration);
        // Disabling and then enabling restarts the effect at the player's current position.
        // EffectJump1, EffectJump2 and the landing smoke reuse one object the same way.
        effectTransform.SetActive(false);
        effectTransform.transform.position = transform.position;
        effectTransform.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // isSmall is normally false here, which gives the swap back to small. If GotStar set it
        // true during the wait, this branch makes the body big instead.
        if (isSmall)
        {
            isSmall = false;
            SetBigDataSkin();
            if (grounded)
                effectSlice.SetActive(true);
        }
        else
        {
            isSmall = true;
            SetSmallDataSkin();
            effectSlice.SetActive(false);
        }
        // Chooses the animation and state from the ground check, the same way as after the first
        // swap.
        if (grounded)
        {
            anim.SetTrigger(animHashIDs.run);
            state = PlayerState.RUN;
        }
        else
        {
            anim.SetTrigger(animHashIDs.jump1);
            SoundManager.soundManager.MakeJump1Sound();
            state = PlayerState.JUMP1;
        }
    }


    void RunState()
    {
        // Walking off an edge: off the ground and falling faster than 0.5 moves to FALL.
        if (!grounded && playerRigid.velocity.y < -0.5f)
        {
            anim.SetTrigger(animHashIDs.fall);
            state = PlayerState.FALL;
            effectSlice.SetActive(false);
        }
        // Keyboard jump; unlike PoiterJumpDown, it keeps the current vertical velocity.
        if (grounded && Input.GetKeyDown(KeyCode.Space))
        {
            playerRigid.AddForce(jumpForce);
            anim.SetTrigger(animHashIDs.jump1);
            EffectJump1();
            SoundManager.soundManager.MakeJump1Sound();
            state = PlayerState.JUMP1;
            effectSlice.SetActive(false);
        }
    }

    /// <summary>
    /// Pointer jump handler with the same transitions as the keyboard paths, except that each jump
    /// first zeroes vertical velocity.
    /// </summary>
    public void PoiterJumpDown()
    {
        switch (state)
        {
            case PlayerState.RUN:
                if (grounded)
                {
                    playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                    playerRigid.AddForce(jumpForce);
                    anim.SetTrigger(animHashIDs.jump1);
                    EffectJump1();
                    SoundManager.soundManager.MakeJump1Sound();
                    state = PlayerState.JUMP1;
                    effectSlice.SetActive(false);
                }
                break;

            case PlayerState.JUMP1:
                if (!grounded)
                {
                    playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                    playerRigid.AddForce(jumpForce);
                    anim.SetTrigger(animHashIDs.jump2);
                    EffectJump2();
                    SoundManager.soundManager.MakeJump1Sound();
                    state = PlayerState.JUMP2;
                }
                else
                {
                    // JUMP1 can last while grounded until vertical speed drops to -0.01 or below,
                    // so a press here repeats the first jump instead of a double jump.
                    playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                    playerRigid.AddForce(jumpForce);
                    anim.SetTrigger(animHashIDs.jump1);
                }
                break;
            
            case PlayerState.JUMP2:
                // JUMP2 is left only on landing with downward speed, so a grounded press here
                // restarts as a first jump.
                if (grounded)
                {
                    playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                    playerRigid.AddForce(jumpForce);
                    anim.SetTrigger(animHashIDs.jump1);
                    SoundManager.soundManager.MakeJump1Sound();
                    state = PlayerState.JUMP1;
                }
                break;

            case PlayerState.FALL: break;

            case PlayerState.DIE: break;

            case PlayerState.SLICE: break;

            // Each press flaps, with no limit on the count; FlyState caps the height at 3.4.
            case PlayerState.FLY:
                playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                playerRigid.AddForce(flyForce);
                break;
        }
    }

    public void PointerJumpUp()
    {
        switch (state)
        {
            case PlayerState.RUN: break;

            case PlayerState.JUMP1: break;
            
            case PlayerState.JUMP2: break;

            case PlayerState.FALL: break;

            case PlayerState.DIE: break;

            case PlayerState.SLICE: break;
            
            case PlayerState.FLY: break;
        }
    }

    public void PointerSliceDown()
    {
        // Only the small body can slide.
        if (!isSmall)
            return;
        pressSlice = true;
        // The press is remembered even in the air, so the landing code can start the slide.
        if (!grounded)
            return;
        anim.SetTrigger(animHashIDs.slice);
        effectSlice.SetActive(true);
        state = PlayerState.SLICE;
        ResizeBox(true);
    }

    public void PointerSliceUp()
    {
        pressSlice = false;
        // Releasing outside a slide only clears the remembered press.
        if (state != PlayerState.SLICE)
            return;
        anim.SetTrigger(animHashIDs.run);
        effectSlice.SetActive(false);
        state = PlayerState.RUN;
        ResizeBox(false);
    }

    void Jump1State()
    {
        if (!grounded)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                playerRigid.AddForce(jumpForce);
                anim.SetTrigger(animHashIDs.jump2);
                EffectJump2();
                SoundManager.soundManager.MakeJump1Sound();
                state = PlayerState.JUMP2;
            }
        }
        else
        {
            if (!pressSlice)
            {
                // Just after takeoff the circle can still touch the ground while moving up.
                // Requiring vertical speed at or below -0.01 keeps the jump from falling back to
                // RUN.
                if (playerRigid.velocity.y <= -0.01f)
                {
                    anim.SetTrigger(animHashIDs.run);
                    state = PlayerState.RUN;
                    // A big body shows the slide effect while running; a small one does not.
                    if (!isSmall)
                        effectSlice.SetActive(true);
                }
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                    playerRigid.AddForce(jumpForce);
                    anim.SetTrigger(animHashIDs.jump1);
                    SoundManager.soundManager.MakeJump1Sound();
                    state = PlayerState.JUMP1;
                }
            }
            else
            {
                if (!isSmall)
                    return;
                anim.SetTrigger(animHashIDs.slice);
                effectSlice.SetActive(true);
                state = PlayerState.SLICE;
                ResizeBox(true);
            }
        }
    }

    /// <summary>
    /// Landing counts only at vertical speed -0.01 or below, as in Jump1State; a held slide press
    /// then starts a slide instead of the run.
    /// </summary>
    void Jump2State()
    {
        if (playerRigid.velocity.y > -0.01f)
            return;
        if (!grounded)
            return;
        if (!pressSlice)
        {
            anim.SetTrigger(animHashIDs.run);
            state = PlayerState.RUN;
            if (!isSmall)
                effectSlice.SetActive(true);
        }
        else
        {
            anim.SetTrigger(animHashIDs.slice);
            effectSlice.SetActive(true);
            state = PlayerState.SLICE;
            ResizeBox(true);
        }
    }

    void FallState()
    {
        // Falling off an edge still allows one mid-air jump, into JUMP2.
        if (!grounded)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
                playerRigid.AddForce(jumpForce);
                anim.SetTrigger(animHashIDs.jump2);
                EffectJump2();
                SoundManager.soundManager.MakeJump1Sound();
                state = PlayerState.JUMP2;
            }
        }
        else
        {
            // Landing from FALL is taken on the first grounded frame, with no vertical speed
            // check.
            if (!pressSlice)
            {
                anim.SetTrigger(animHashIDs.run);
                state = PlayerState.RUN;
                if (!isSmall)
                    effectSlice.SetActive(true);
            }
            else
            {
                anim.SetTrigger(animHashIDs.slice);
                effectSlice.SetActive(true);
                state = PlayerState.SLICE;
                ResizeBox(true);
            }
        }
    }

    void SliceState()
    {
        // On the keyboard, a slide ends when S is released; the pointer path uses PointerSliceUp.
        if (Input.GetKeyUp(KeyCode.S))
        {
            anim.SetTrigger(animHashIDs.run);
            effectSlice.SetActive(false);
            state = PlayerState.RUN;
            ResizeBox(false);
        }
    }

    void FlyState()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
            playerRigid.AddForce(flyForce);
        }
        // Ceiling for flying: y is clamped to 3.4 every frame.
        if (playerTrans.position.y > 3.4f)
            playerTrans.position = new Vector3(transform.position.x, 3.4f, transform.position.z);
    }
    
    void SetSkin(int skinNumber)
    {
        // skinNumber is 1-based here and also serves as the initial skin name; for example, 2
        // selects spriteHead[1] and skin "2".
        imageHeadPos.sprite = spriteHead[skinNumber - 1];

        skeAnim.initialSkinName = skinNumber.ToString();
        skeAnim.Reset();
    }


    void EffectRun()
    {

    }
    
    void EffectJump1()
    {
        effectJump1.SetActive(false);
        effectJump1.transform.position = transform.position;
        effectJump1.SetActive(true);
    }

    void EffectJump2()
    {
        effectJump2.SetActive(false);
        effectJump2.transform.position = transform.position;
        effectJump2.SetActive(true);
    }

    public void EffectTransform()
    {
        effectTransform.SetActive(false);
        effectTransform.transform.position = transform.position;
        effectTransform.SetActive(true);
		effectDuoiChoi.SetActive (false);
        // Restores normal gravity, which flying lowers to 2.5.
        playerRigid.gravityScale = 4f;
        StartCoroutine(ChangeBody());
    }

    public void GotStar()
    {
        state = PlayerState.FLY;
        playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
        effectSlice.SetActive(false);
        // Flying counts as small, so traps and hunters can kill during flight.
        isSmall = true;
        StartCoroutine(FlyTimeOver());
    }
    
    IEnumerator FlyTimeOver()
    {
        SetPhuThuyDataSkin();
        timeText.gameObject.SetActive(true);
        try { iTween.Stop(); } catch { }
        // Same countdown scheme as ChangeBody, running over flyDurationTime plus one second.
        valueTime = flyDurationTime;
        Hashtable ht = iTween.Hash("from", valueTime, "to", 0, "time", flyDurationTime + 1, "onupdate", "ShowTimeText");
        iTween.ValueTo(gameObject, ht);
        yield return new WaitForSeconds(flyDurationTime);
        // GameController is fetched from the object that holds animHashIDs.
        animHashIDs.GetComponent<GameController>().ShowTakeItemEffect(transform);
        SetSmallDataSkin ();
		effectDuoiChoi.SetActive (false);
        playerRigid.gravityScale = 4f;
        // Ends in RUN if grounded, otherwise in FALL, so FallState handles the next landing.
        if (grounded)
        {
            anim.SetTrigger(animHashIDs.run);
            state = PlayerState.RUN;
        }
        else
        {
            anim.SetTrigger(animHashIDs.fall);
            state = PlayerState.FALL;
        }
    }

    /// <summary>
    /// Forced bounce into JUMP2 from any state but flying, so no further pointer double jump until
    /// grounded. A bounce out of a slide stands the box up again.
    /// </summary>
    public void JumpFrog()
    {
        if (state == PlayerState.FLY)
            return;
        if (state == PlayerState.SLICE)
            ResizeBox(false);
        playerRigid.velocity = new Vector2(playerRigid.velocity.x, 0);
        playerRigid.AddForce(jumpForce);
        anim.SetTrigger(animHashIDs.jump2);
        SoundManager.soundManager.MakeJump1Sound();
        state = PlayerState.JUMP2;
    }

    /// <summary>
    /// The offset is always half the height, so the bottom edge stays at the pivot: 1.5 - 3/2 = 0
    /// when sliding and 2.5 - 5/2 = 0 when standing.
    /// </summary>
    void ResizeBox(bool isSlicing)
    {
        if (isSlicing)
        {
            box2D.offset = new Vector2(0f, 1.5f);
            box2D.size = new Vector2(2f, 3f);
        }
        else
        {
            box2D.offset = new Vector2(0f, 2.5f);
            box2D.size = new Vector2(2f, 5f);
        }
    }
    
    /// <summary>
    /// Small uses the standing 2 by 5 box. Big uses 2 by 7.2 with offset 3.6, again with the bottom
    /// at the pivot.
    /// </summary>
    void ResizeBoxOnTransform(bool isSmall)
    {
        if (isSmall)
        {
            box2D.offset = new Vector2(0f, 2.5f);
            box2D.size = new Vector2(2f, 5f);
        }
        else
        {
            box2D.offset = new Vector2(0f, 3.6f);
            box2D.size = new Vector2(2f, 7.2f);
        }
    }

    /// <summary>
    /// Any collision, not only a landing, replays the smoke at the pivot.
    /// </summary>
    void OnCollisionEnter2D()
    {
        effectLandingSmoke.SetActive(false);
        effectLandingSmoke.transform.position = playerTrans.position;
        effectLandingSmoke.SetActive(true);
    }

    /// <summary>
    /// Runs for wins and losses alike.
    /// </summary>
    void OnGameover(bool win)
    {
        effectSlice.SetActive(false);
        timeText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by CharacterInteract when a layer-13 trap kills the player in flight. It changes the
    /// visuals and gravity but leaves the collider size as it is.
    /// </summary>
    public void TransformToSmall()
    {
        anim.runtimeAnimatorController = littleBoyAC;
        skeAnim.skeletonDataAsset = dataSetSmallChar;
        skeAnim.Reset();
		effectDuoiChoi.SetActive(false);
        playerRigid.gravityScale = 4f;
    }

    void SetSmallDataSkin()
    {
        anim.runtimeAnimatorController = littleBoyAC;
        skeAnim.skeletonDataAsset = dataSetSmallChar;
        skeAnim.Reset();
        ResizeBoxOnTransform(true);
    }

    void SetBigDataSkin()
    {
        anim.runtimeAnimatorController = bigBoyAC;
        skeAnim.skeletonDataAsset = dataSetBigChar;
        skeAnim.Reset();
        ResizeBoxOnTransform(false);
    }

    /// <summary>
    /// Flying skin: lowers gravity to 2.5 and shows effectDuoiChoi, which TransformToSmall,
    /// FlyTimeOver and EffectTransform hide again.
    /// </summary>
    void SetPhuThuyDataSkin()
    {
        anim.runtimeAnimatorController = phuThuyAC;
        skeAnim.skeletonDataAsset = dataSetFly;
        skeAnim.Reset();
		effectDuoiChoi.SetActive (true);

        playerRigid.gravityScale = 2.5f;
    }

    /// <summary>
    /// Hides the text once the rounded value reaches 0, which happens for values up to 0.5.
    /// </summary>
    void ShowTimeText(float value)
    {
        int second = Mathf.RoundToInt(value);
        timeText.text = second.ToStringLookup();
        if (second == 0)
            timeText.gameObject.SetActive(false);
    }

}
