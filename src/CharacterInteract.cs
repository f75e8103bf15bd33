/*
 * Reacts to the player's trigger contacts. While the body is small, touching a trap or hunter ends
 * the run through the static gameOver event, which CharacterMovement and CharacterState subscribe
 * to. When ItemCC raises getCC, the coin collector object is switched on.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterInteract : MonoBehaviour 
{
    public delegate void Gameover(bool win);
    /// <summary>
    /// Raised with false on every death and true from FinishLevel; OnDestroy clears every
    /// subscriber.
    /// </summary>
    public static event Gameover gameOver;

    public Transform coinCollector;
    CharacterState csScript;
    public GameObject effectDie;
    Animator anim;
    public VibrateCam vibrateCam;
    private BoxCollider2D box2D;

    void Awake()
    {
        box2D = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        csScript = GetComponent<CharacterState>();
        // Unsubscribed again in OnDestroy.
        ItemCC.getCC += ActiveCoinCollector;
    }

    void OnTriggerEnter2D(Collider2D col) 
    {
        if (col.CompareTag("Trap"))
        {
            // A big body passes through traps unharmed.
            if (csScript.isSmall)
            {
                // Traps on layer 13 play the death animation and leave the player active. Any
                // other trap goes through Die, which hides the player.
                if (col.gameObject.layer == 13)
                {
                    gameOver(false);
                    // Destroy is deferred to the end of the frame, so csScript can still be read
                    // on the next lines.
                    Destroy(GetComponent<CharacterState>());
                    Instantiate(effectDie, transform.position + Vector3.up, Quaternion.identity);
                    if (csScript.state == PlayerState.FLY)
                        csScript.TransformToSmall();
                    anim.SetTrigger("Die");
                    SoundManager.soundManager.MakeDieOfHitSound();
                    // The collider is set to 2 by 3.17 one second later.
                    Invoke("ReSizeBox", 1);
                    vibrateCam.PlayerVibrate();
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
                else
                    Die();
            }
        }
        else if (col.CompareTag("Hunter"))
        {
            if (csScript.isSmall)
            {
                gameOver(false);
                gameObject.SetActive(false);
            }
            // Vibrates on any hunter contact, whether or not the body was small.
            if (ObscuredPrefs.GetBool("VibrateOn"))
                Handheld.Vibrate();
        }
    }

    void TriggerTrap()
    {
        if (csScript.isSmall)
            Die();
    }

    public void ActiveCoinCollector()
    {
        coinCollector.gameObject.SetActive(true);
    }

    public void Die() 
    {
        gameOver(false);
        Destroy(GetComponent<CharacterState>());
        Instantiate(effectDie, transform.position + Vector3.up, Quaternion.identity);
        if (ObscuredPrefs.GetBool("VibrateOn"))
            Handheld.Vibrate();
        
        gameObject.SetActive(false);
    }

	public void FinishLevel()
    {
        gameOver(true);
    }
    
    void ReSizeBox()
    {
        box2D.size = new Vector2(2f, 3.17f);
    }
    
    void OnDestroy()
    {
        gameOver = null;
        ItemCC.getCC -= ActiveCoinCollector;
    }
}
