/*
 * Drives a 2D platformer character. Update records the jump key in a flag, and FixedUpdate turns
 * horizontal input and that flag into Rigidbody2D velocity, jump force, sprite flipping and
 * animator state before clearing the flag. Trigger contacts handle pickups, hazards, moving
 * platforms, puzzle pieces and enemies, and route life and mana changes through a shared
 * PlayerState object. Those changes are mirrored on a UI fill image, a text and a particle
 * emission rate. Invulnerability, delayed UI updates, enemy removal and scene loads run as timed
 * coroutines, and once life reaches zero, movement stops, time freezes and the scene reloads.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity adds RenderEffects to the object if it is missing, so the GetComponent in Start finds it
/// for the Blink calls in the hit branches.
/// </summary>
[RequireComponent(typeof(RenderEffects))]

public class Player : MonoBehaviour
{

    //This variables modify possition settings
    private Rigidbody2D myRigidbody;
    /// <summary>
    /// Used only by the water trigger, to place the splash effect at the player's horizontal
    /// position.
    /// </summary>
    private float posicionPersonajeX;
    private float posicionY;
    private Animator myAnimator;
    private RenderEffects effects;

    //Variables to control elgar boss hits
    [SerializeField]
    public bool invulnerable;

    /// <summary>
    /// Seconds that invulnerable stays true after a hit or stomp; the Invulnerability coroutine
    /// clears the flag once this much scaled time has passed.
    /// </summary>
    [SerializeField]
    private float timeInvulnerableAfterHit;


    //This are public cause they'll be setted from a barrier enabling boss mode
    [SerializeField]
    public bool inBossStage;
    //This variable make Ith control enable or disable
    public bool controlEnabled;

    /// <summary>
    /// Recomputed every physics step from baseRunForce plus a mana bonus, so the inspector value
    /// only matters as the base captured in Start.
    /// </summary>
    [SerializeField]
    private float movementSpeed;


    /// <summary>
    /// Start sets this to true, so a positive x scale is treated as facing right.
    /// </summary>
    private bool facingRight;


    //For ground detection from Ith personaje
    [SerializeField]
    private Transform[] groundPoints;

    /// <summary>
    /// Only colliders on these layers count in IsGrounded.
    /// </summary>
    [SerializeField]
    private LayerMask whatIsGround;

    /// <summary>
    /// Refreshed each FixedUpdate by IsGrounded and read by the jump check and HandleLayers.
    /// </summary>
    private bool isGrounded;
    /// <summary>
    /// Set in Update, and consumed and cleared within the next FixedUpdate.
    /// </summary>
    private bool jump;
    [SerializeField]
    private bool airControl;
    /// <summary>
    /// Applied once per jump through AddForce in the default force mode; the slug stomp bounce adds
    /// 500 to it.
    /// </summary>
    [SerializeField]
    private float jumpForce;
    [SerializeField]
    private float groundRadius;

    //Items
    private int countEgg;

    //Ui countMana texts
    public Text countManaText;
    public Text countEggText;
    private GameObject txtRef;


    private GameObject personaje;

    //audio
    private AudioSource coinSoundEffect;
    private AudioSource sfxGameOver;
    private AudioSource sfxHit;
    /// <summary>
    /// Particle system under the object tagged PauseSound; SetCountText sets its emission rate from
    /// mana.
    /// </summary>
    private ParticleSystem ps;

    private float animaSpeed = 2f;
    private float baseRunForce;

    /// <summary>
    /// Puzzle pieces collected in this scene; when it reaches 3, SetPuzzle hides the barrier.
    /// </summary>
    private int puzzlecount;
    /// <summary>
    /// Life bar image whose fill amount mirrors playerState.life; Unity keeps fill amounts within 0
    /// to 1.
    /// </summary>
    private Image content;


    // Gameover parameters
    private bool gameover = false;

    // Elgar player state
    Animator elgarBoss;

    // ELGAR STATE DIFFERENT ATTACKS
    private enum ElgarState { CHARGE, STALACTITE, BOUNCE };


    //PlayerState
    PlayerState playerState;

    private float damageAmount = 0.15f;


    //Initialice the player
    private void Start()
    {
        gameover = false;
        effects = GetComponent<RenderEffects>();
        puzzlecount = 0;
        // Captured before FixedUpdate starts adding the mana bonus to movementSpeed.
        baseRunForce = movementSpeed;
        ps = GameObject.FindGameObjectWithTag("PauseSound").GetComponentInChildren<ParticleSystem>();
        sfxHit = GameObject.FindGameObjectWithTag("SFXPlayerDamaged").GetComponent<AudioSource>();
        sfxGameOver = GameObject.FindGameObjectWithTag("SFXGameOver").GetComponent<AudioSource>();
        // Must be found before InitialisePlayerState, which writes its fill amount.
        content = GameObject.FindGameObjectWithTag("IthHpBar").GetComponent<Image>();

        controlEnabled = true;
        countEgg = 0;
        // The coroutine reads playerState and ps only after its wait, so it can start before
        // InitialisePlayerState assigns playerState; ps is already set above.
        StartCoroutine(SetCountText(0f));

        facingRight = true;
        myRigidbody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();

        //Getting player state from gameobject given
        InitialisePlayerState();

        // Only fetched in the boss stage; the Enemy branch of OnTriggerEnter2D reads it.
        if (inBossStage)
        {
            elgarBoss = GameObject.FindGameObjectWithTag("Elgar").GetComponent<Animator>();
        }
    }

    private void InitialisePlayerState()
    {
        // Pickups, damage, game-over checks and the reset all go through this shared PlayerState
        // component.
        playerState = GameObject.FindGameObjectWithTag("PlayerState").GetComponent<PlayerState>();

        //Update the lifebar from player
        content.fillAmount = playerState.life;

        //Update countMana from player
        countManaText.text = playerState.mana.ToString();
    }

    private void Update()
    {
        // inBossStage also switches off keyboard input and the movement in FixedUpdate;
        // CheckGameOver sets it on death.
        if (!inBossStage && !gameover)
        {
            HandleInput();
        }

        // Runs every frame, but acts only the first time life drops to zero or below.
        CheckGameOver();

    }

    private void FixedUpdate()
    {
        if (!inBossStage && !gameover)
        {
            // This is for cheeking if with mana you get faster
            movementSpeed = baseRunForce + (playerState.mana / 40);

            float horizontal = Input.GetAxis("Horizontal");
            // Must run before HandleMovement so the jump check and landing sound use this step's
            // ground contact.
            isGrounded = IsGrounded();

            HandleMovement(horizontal);

            Flip(horizontal);

            HandleLayers();
            // Because this runs after movement, a press made while airborne is dropped rather than
            // kept for landing.
            ResetValues();
        }

        // Freeze player after game over
        if (gameover)
        {
            // A time scale of 0 halts physics and scaled waits, which is why reloadScene waits in
            // real time.
            Time.timeScale = 0;
        }

    }


    private void HandleMovement(float horizontal)
    {

        if (myRigidbody.velocity.y < 0f)
        {
            // IsGrounded clears this flag. On touchdown with a y velocity of -3, IsGrounded clears
            // it and this line sets it again. The jump is then refused and the landing sound
            // plays; on the next step, with y at 0, it stays cleared.
            myAnimator.SetBool("land", true);
        }
    
        // Only x is replaced; keeping y lets gravity and the jump force act.
        myRigidbody.velocity = new Vector2(horizontal * movementSpeed, myRigidbody.velocity.y);

        myAnimator.SetFloat("speed", Mathf.Abs(horizontal));

        if (isGrounded && jump && !myAnimator.GetBool("land"))
        {

            GetComponent<AudioSource>().Play();

            //To prevent from jumping midflight
            isGrounded = false;

            myRigidbody.AddForce(new Vector2(0, jumpForce));

            myAnimator.SetTrigger("jump");
        }

        // The isPlaying check keeps the landing sound from restarting while it still plays.
        if (myAnimator.GetBool("land") && isGrounded && !GameObject.FindWithTag("SoundLanding").GetComponent<AudioSource>().isPlaying)
        {
            GameObject.FindWithTag("SoundLanding").GetComponent<AudioSource>().Play();
        }
    }

    // Only use for our keyboard
    private void HandleInput()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            jump = true;
        }
    }

    // Change player characters facing
    private void Flip(float horizontal)
    {
        // Zero input keeps the current facing.
        if ((horizontal > 0 && !facingRight) || (horizontal < 0 && facingRight))
        {
            facingRight = !facingRight;

            Vector3 theScale = transform.localScale;

            // Negating the x scale mirrors the sprite together with its child objects.
            theScale.x *= -1;

            transform.localScale = theScale;
        }
    }

    // Return if its grounded not
    private bool IsGrounded()
    {

        // While moving upward, overlaps are ignored, so the launch step is never read as standing.
        if (myRigidbody.velocity.y <= 0)
        {
            foreach (Transform point in groundPoints)
            {
                Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, groundRadius, whatIsGround);

                for (int i = 0; i < colliders.Length; i++)
                {
                    // Skips the player's own collider so that only other ground counts.
                    if (colliders[i].gameObject != gameObject)
                    {
                        // Touching ground also clears a pending jump trigger and the land flag.
                        myAnimator.ResetTrigger("jump");
                        myAnimator.SetBool("land", false);
                        return true;
                    }
                }
            }
        }

        // Also the result when groundPoints is empty or nothing on whatIsGround overlaps.
        return false;
    }

    private void ResetValues()
    {
        jump = false;
    }

    // Control jumping 
    private void HandleLayers()
    {
        if (!isGrounded)
        {
            // Animator layer 1 is fully weighted in the air and switched off on the ground.
            myAnimator.SetLayerWeight(1, 1);
        }
        else
        {
            myAnimator.SetLayerWeight(1, 0);
        }
    }


    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("MovingPlatform"))
        {
            // Undoes the parenting done when the player entered the platform's trigger.
            transform.parent = null;
        }
    }

    //Make effects when player interacts with the objects
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Mana"))
        {
            // Disabling the item's child collider keeps it from counting again while its sound
            // plays.
            col.gameObject.GetComponentInChildren<BoxCollider2D>().enabled = false;

            
            playerState.AddStars(1);

            // The UI and particle rate update after half a second.
            StartCoroutine(SetCountText(0.5f));


            col.gameObject.GetComponent<AudioSource>().Play();
        }

        else if (col.CompareTag("BigMana"))
        {
            col.gameObject.GetComponentInChildren<BoxCollider2D>().enabled = false;
            playerState.AddStars(5);

            StartCoroutine(SetCountText(0.5f));
            GameObject.FindWithTag("BigManaItems").GetComponent<AudioSource>().Play();

        }

        else if (col.CompareTag("Water"))
        {

            
            posicionPersonajeX = this.gameObject.transform.position.x;
            posicionY = -7;

            // The splash is placed at the player's x and a fixed y of -7.
            GameObject.FindWithTag("WaterEffect").transform.position = new Vector3(posicionPersonajeX, posicionY);

            GameObject.FindWithTag("WaterEffect").GetComponent<ParticleSystem>().Play();
            GameObject.FindWithTag("Water").GetComponent<AudioSource>().Play();

        

            // This disables the collider of whichever object FindWithTag returns for "Water",
            // which may not be the one touched.
            GameObject.FindWithTag("Water").GetComponent<BoxCollider2D>().enabled = false;
            controlEnabled = false;
            // The bar is not updated here; CheckGameOver reacts to the new life value on the next
            // frame.
            playerState.Damage(1f);


        }

        else if (col.CompareTag("MovingPlatform"))
        {
            // Parenting makes the player move along with the platform until OnTriggerExit2D.
            this.gameObject.transform.SetParent(col.transform);
        }

        else if (col.CompareTag("Puzzle1"))
        {
            col.gameObject.GetComponentInChildren<BoxCollider2D>().enabled = false;
            StartCoroutine(SetPuzzle(0.5f, 1));
            GameObject.FindWithTag("EggItems").GetComponent<AudioSource>().Play();

            // Counted immediately, before SetPuzzle resumes, so on the third piece the delayed
            // check sees 3 and removes the barrier.
            puzzlecount++;

        }

        else if (col.CompareTag("Puzzle2"))
        {
            col.gameObject.GetComponentInChildren<BoxCollider2D>().enabled = false;
            StartCoroutine(SetPuzzle(0.5f, 2));
            GameObject.FindWithTag("EggItems").GetComponent<AudioSource>().Play();

            puzzlecount++;
        }

        else if (col.CompareTag("Puzzle3"))
        {
            col.gameObject.GetComponentInChildren<BoxCollider2D>().enabled = false;
            StartCoroutine(SetPuzzle(0.5f, 3));
            GameObject.FindWithTag("EggItems").GetComponent<AudioSource>().Play();

            puzzlecount++;

        }
        else if (col.CompareTag("Enterboss"))
        {
            col.GetComponent<AudioSource>().Play();
            // Waits one scaled second so the entry sound can start before the boss scene loads.
            StartCoroutine(loadBossScene(1));

        }

        else if (col.CompareTag("Escalactita1") || col.CompareTag("Escalactita2") || col.CompareTag("Escalactita3") || col.CompareTag("Escalactita4") || col.CompareTag("Escalactita5"))
        {
            // Stalactite just will make damage if this is set to false
            if (!invulnerable)
            {

                // Setting the flag at once makes later stalactite contacts ignored until
                // Invulnerability clears it.
                invulnerable = true;
                StartCoroutine(Invulnerability(timeInvulnerableAfterHit));
                Debug.Log("HIT!!!!!!!!!!!!");
                sfxHit.Play();
                // This method will control logic for lifebar 
                playerState.Damage(0.2f);


                //Condition to update the ui
                if (content.fillAmount > 0)
                {
                    // The bar is only refreshed while it is above zero, so once it is empty it
                    // stays empty.
                    content.fillAmount = playerState.life;
                }

                effects.Blink(GetComponent<SpriteRenderer>(), Color.red, 1f);

            }
        }

        else if (col.CompareTag("Babosa"))
        {
            // Grilly will make damge just one hit
            if (!invulnerable && !gameObject.GetComponent<Animator>().GetBool("land") && !col.GetComponentInParent<Animator>().GetBool("death"))
            {
                // Side contact hurts only when land is false and the slug is alive; a contact
                // while falling goes to the stomp branch below instead.
                invulnerable = true;
                StartCoroutine(Invulnerability(timeInvulnerableAfterHit));
                sfxHit.Play();
                Debug.Log("Babosa hits");
                playerState.Damage(0.1f);

                //Condition to update the ui
                if (content.fillAmount > 0)
                {
                    content.fillAmount = playerState.life;
                }

                effects.Blink(GetComponent<SpriteRenderer>(), Color.red, 1f);

            }

            // Stomp: the player is falling onto a live slug.
            if (gameObject.GetComponent<Animator>().GetBool("land") && !col.GetComponentInParent<Animator>().GetBool("death"))
            {

                
                // This condicion changes acording to jumpForce everytime you edit the jumpForce change this
                if (myRigidbody.velocity.y < this.jumpForce)
                {
                    // The velocity is compared with a force value; when the check passes, the push
                    // is jumpForce + 500, for example 900 for a jumpForce of 400.
                    myRigidbody.AddForce(new Vector2(0, jumpForce + 500));
                }

                col.GetComponentInParent<AudioSource>().Play();
                
                // Setting death now makes both branches ignore this slug during the 1.8 seconds
                // before it is destroyed.
                col.GetComponentInParent<Animator>().SetBool("death", true);

                invulnerable = true;
                StartCoroutine(Invulnerability(timeInvulnerableAfterHit));

                // Destroys the root so the slug's whole hierarchy goes, not just the touched
                // collider.
                StartCoroutine(KillBabosa(col.transform.root.gameObject));
            }
        }

        else if (col.CompareTag("Enemy"))
        {

            // Uses the same land gate as the slug, so falling onto the boss deals no damage.
            if (!invulnerable && !gameObject.GetComponent<Animator>().GetBool("land"))
            {

                invulnerable = true;
                StartCoroutine(Invulnerability(timeInvulnerableAfterHit));
                sfxHit.Play();
                // changes for difficulty advancement
                if (elgarBoss.GetBool("Bouncing"))
                {
                    // Damage follows the boss animator: 0.1 while Bouncing, 0.15 during
                    // Stalactite, and 0.25 otherwise. When Stoped is set, the hit costs no life
                    // but still triggers invulnerability and the blink.
                    playerState.Damage(0.1f);
                }

                else if (elgarBoss.GetBool("Stalactite"))
                {
                    playerState.Damage(0.15f);
                }

                else if (!elgarBoss.GetBool("Stoped"))
                {
                    playerState.Damage(0.25f);
                }


                Debug.Log("HIT!!!!!!!!!!!!");

                //Condition to update the ui
                if (content.fillAmount > 0)
                {
                    content.fillAmount = playerState.life;
                }


                effects.Blink(GetComponent<SpriteRenderer>(), Color.red, 1f);

            }
        }
    }

    // Logic for checking game over
    private void CheckGameOver()
    {
        // The gameover flag makes the death sequence run only once.
        if (!gameover)
        {

            if (playerState.life <= 0)
            {

                // This is a scaled wait, so it cannot finish once FixedUpdate sets the time scale
                // to 0; the reload comes first.
                StartCoroutine(Invulnerability(2));
                gameover = true;
                // Setting inBossStage stops input handling and movement in Update and FixedUpdate.
                inBossStage = true;
                gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                gameObject.GetComponent<Animator>().SetFloat("speed", 0f);
                myAnimator.SetBool("land", true);
                jump = false;
                Debug.Log("ITH DIES");

                controlEnabled = false;
                sfxGameOver.Play();
                // The scene reloads after 2 seconds of real time.
                StartCoroutine(reloadScene(2));

            }
        }
    }

    // Reload game when game is over
    IEnumerator reloadScene(int howmanyseconds)
    {
        Debug.Log("Reloading scene and resting playerState");
        // PlayerState is reset before the wait, while the frozen scene is still shown.
        playerState.Reset();

        // Real time: FixedUpdate has set timeScale to 0 after game over, so scaled time stands still.
        yield return new WaitForSecondsRealtime(howmanyseconds);
        // The time scale is global and survives scene loads, so it must be restored before
        // loading.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    IEnumerator SetCountText(float howmanyseconds)
    {
        yield return new WaitForSeconds(howmanyseconds);
        countManaText.text = playerState.mana.ToString();

        // we set the emision rates based on mana
        var emission = ps.emission;
        // For example, 12 mana gives 12 particles per second.
        emission.rateOverTime = playerState.mana;

    }

    IEnumerator SetPuzzle(float howmanyseconds, int quepuzzle)
    {

        yield return new WaitForSeconds(howmanyseconds);
        // Tags are built from the number, so 2 gives "UIpuzzle2" and "Puzzle2b".
        GameObject.FindWithTag("UIpuzzle" + quepuzzle).SetActive(false);
        GameObject.FindWithTag("Puzzle" + quepuzzle + "b").SetActive(false);
        // Reads the counter when the delay ends, not when the piece was collected.
        if(puzzlecount == 3)
        {
            GameObject.FindWithTag("Barrier").SetActive(false);
        }
    }

    IEnumerator loadBossScene(int howmanyseconds)
    {
        yield return new WaitForSeconds(howmanyseconds);
        // Loads the boss scene by name.
        SceneManager.LoadScene("level_boss");

    }

    IEnumerator Invulnerability(float howmanyseconds)
    {
        yield return new WaitForSeconds(howmanyseconds);
        // After this, the next hazard contact can deal damage again.
        this.invulnerable = false;


    }

    IEnumerator KillBabosa(GameObject quebabosa)
    {
        // The dead slug stays in the scene for 1.8 scaled seconds before it is destroyed.
        yield return new WaitForSeconds(1.8f);
        Destroy(quebabosa);

    }
}
