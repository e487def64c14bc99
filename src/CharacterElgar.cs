using UnityEngine;
using System.Collections;

/// <summary>
/// Boss that cycles CHARGE, then BOUNCE, then STALACTITE, then CHARGE again once bossBegin is set.
/// </summary>
public class CharacterElgar : MonoBehaviour {

	//Enum for states
	private enum ElgarState {
		CHARGE,
		STALACTITE,
		BOUNCE
	}

	[Header("State and movement")]
	public int maxCharges = 1;
	public float maxBouncingTime = 5.0f;
	public int maxStalactites = 1;


    private float speed = 0;
	/// <summary>
	/// Sign picks the travel side; magnitude 0.1 times speed gives the velocity.
	/// </summary>
	private float direction = -0.1f;
	private float defaultGravityScale = 2.25f;
    private ElgarState elgarState;

	[Header("Physic materials")]
	public PhysicsMaterial2D bouncingMaterial;
	public PhysicsMaterial2D stopBouncingMaterial;
	

	//Components
	private Rigidbody2D myRigidbody;
	private Animator myAnimator;

	//Colliders
	private Transform startPoint;

	//State action booleans
	private bool isTransitioningState;
	private int chargesCount;
	private int stalactitesCount;
	private bool hasBounced;
	private bool hasStalactited;
	private bool hasChangedDirection;
	private float bouncingTime;

	//Scalactite prefabs
	private GameObject objEscalactita1;
	private GameObject objEscalactita2;
	private GameObject objEscalactita3;
	private GameObject objEscalactita4;
	private GameObject objEscalactita5;

	//Stop Zones
	private Transform stopZone1;
	private Transform stopZone2;

    //Colliders losers trigger
	private GameObject frontColliderTrigger;
    private GameObject sphereColliderTrigger;
    private GameObject vulnerableTrigger;

    //Sound
    private GameObject soundShout;

    // Activate battle
    [SerializeField]
    public bool bossBegin;

    //Get player
    private GameObject player;

	void Start () {

        //Get player bc activate battle
        player = GameObject.FindGameObjectWithTag("Player");

        //sound
        soundShout = GameObject.FindGameObjectWithTag("SoundElgarShout");

        //gameObjects that activate the falling of the stalactites
		objEscalactita1 = GameObject.FindGameObjectWithTag ("Escalactita1");
		objEscalactita2 = GameObject.FindGameObjectWithTag ("Escalactita2");
		objEscalactita3 = GameObject.FindGameObjectWithTag ("Escalactita3");
		objEscalactita4 = GameObject.FindGameObjectWithTag ("Escalactita4");
		objEscalactita5 = GameObject.FindGameObjectWithTag ("Escalactita5");

        //Find charge stop zones
		stopZone1 = GameObject.FindGameObjectWithTag ("StopZone1").GetComponent<Transform> ();
		stopZone2 = GameObject.FindGameObjectWithTag ("StopZone2").GetComponent<Transform> ();
        
        //Colliders Losers
		vulnerableTrigger = transform.FindChild ("VulnerableTrigger").gameObject;
		frontColliderTrigger = transform.FindChild ("FrontCollider").gameObject;
        sphereColliderTrigger = transform.FindChild("BounceCollider").gameObject;

        //Find initial point 
        startPoint = GameObject.Find("ElgarColliders/InitialPoint").GetComponent<Transform>();

        //Initial state booleans
        isTransitioningState = false;

        //Get components
        myRigidbody = GetComponent<Rigidbody2D> ();
        myAnimator = GetComponent<Animator> ();
		myAnimator.SetBool ("Stoped", true);

        //Set initial state
        InitialiseElgarToState(ElgarState.CHARGE);
	}
    

	//Reset state variables, rotation and colliders
    private void InitialiseElgarToState(ElgarState state) {
        elgarState = state;
        hasChangedDirection = false;
        isTransitioningState = false;
        hasBounced = false;
        hasStalactited = false;

        bouncingTime = Time.time;

        stalactitesCount = 0;
        chargesCount = 0;
    
        transform.rotation = Quaternion.Euler(Vector3.zero);

        // The box collider is the normal body; the circle is only used while bouncing.
        transform.GetComponent<BoxCollider2D>().enabled = true;
        transform.GetComponent<CircleCollider2D>().enabled = false;

        frontColliderTrigger.SetActive(false);

        sphereColliderTrigger.SetActive(false);

        vulnerableTrigger.SetActive(true);
    }
    

    //Check if character is in state transition and allow for the update of the state machine
    void Update () {
        if (bossBegin) {
            UpdateElgarStateMachine();
        }
        
	}

    // Update for change states(charges count, time and stalactites count)
    private void UpdateElgarStateMachine() {
        // Only one transition coroutine may run; the flag blocks both state checks and physics
        // until the reset.
        if (!isTransitioningState) {
            switch (elgarState) {
                case ElgarState.CHARGE:
                    if (chargesCount >= maxCharges) {
                        isTransitioningState = true;
                        Debug.Log("[Elgar] Changing state to Bounce");
                        StartCoroutine(SetNextState(ElgarState.BOUNCE));
                    }
                    break;
                case ElgarState.BOUNCE:
                    // bouncingTime is set when the bounce begins, so this waits maxBouncingTime
                    // from that moment.
                    if (Time.time - bouncingTime >= maxBouncingTime) {
                        isTransitioningState = true;
                        Debug.Log("[Elgar] Changing state to Stalactite");
                        StartCoroutine(SetNextState(ElgarState.STALACTITE));
                    }
                    break;
                case ElgarState.STALACTITE:
                    if (stalactitesCount >= maxStalactites) {
                        isTransitioningState = true;
                        Debug.Log("[Elgar] Changing state to Charge");
                        StartCoroutine(SetNextState(ElgarState.CHARGE));
                    }
                    break;
            }
        }
    }

    //Check every frame the state, and execute functions of physics depedning on the state
	void FixedUpdate () {
        if (bossBegin)
        {
            if (!isTransitioningState)
            {
                switch (elgarState)
                {
                    case ElgarState.CHARGE:
                        UpdateDirection();
                        // Set every physics step during a charge, which also clears the stop set
                        // when direction changes.
                        myAnimator.SetBool("Stoped", false);
                        Charge();
                        break;
                    case ElgarState.STALACTITE:
                        Stalactite();
                        break;
                    case ElgarState.BOUNCE:
                        Bounce();
                        break;
                }
            }
        }
	}

    // Update the direction depending on the distance to the stop zones
    void UpdateDirection() {
        float dist1 = Vector2.Distance (transform.position, stopZone1.position);
        float dist2 = Vector2.Distance (transform.position, stopZone2.position);

		// Heads away from the nearer stop zone.
		if (dist1 >= dist2)
			ChangeDirection (-0.1f);
		else
			ChangeDirection (0.1f);

    }


	private void OnTriggerEnter2D(Collider2D col) {
		CheckCollider (col);
	}

    //Stalactite effect
	private void Stalactite() {
		if (!hasStalactited) {
			Debug.Log("Stalactite");
			ScalactiteFall ();
			hasStalactited = true;
		}
	}

	//Bounce effect
	private void Bounce() {
		if (!hasBounced) {
            vulnerableTrigger.SetActive(false);
            sphereColliderTrigger.SetActive(true);
            myAnimator.SetBool("Bouncing", true);
            bouncingTime = Time.time;
            // Swapping to the circle collider with a bouncy material is what makes the boss
            // bounce.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<CircleCollider2D>().sharedMaterial = bouncingMaterial;
            GetComponent<CircleCollider2D>().enabled = true;
            // Delayed so the force lands after the bounce animation starts.
            Invoke("AddBounceForce", 0.5f);
            hasBounced = true;
		}
	}

    //Add force bc animation
    void AddBounceForce() {
        myRigidbody.AddForce(new Vector2(25,60), ForceMode2D.Impulse);
    }

	//Charge effect
	private void Charge() {
		if (!frontColliderTrigger.activeSelf) {
			frontColliderTrigger.SetActive(true);
		}



		//Velocity to move, accelerating the Elgar
		if (speed <= 200) {
			speed += 1;
		}
		if (speed > 65) {
			myRigidbody.velocity = new Vector2 (direction * speed, myRigidbody.velocity.y);
		}
        

	}

    //Check which stop the elgar
    void CheckCollider(Collider2D col) {
        switch (elgarState)
        {
            case ElgarState.CHARGE:
                CheckChargeStopZones(col);
                break;
            default:
                break;
        }
    }

    //Change direciton og the elgar bc the collider stop zone
    void CheckChargeStopZones(Collider2D col) {
        // Plays on any trigger entered while charging, and is stopped at once only for stop zones.
        gameObject.GetComponent<AudioSource>().Play();

        if (col.CompareTag("StopZone1")) {
            gameObject.GetComponent<AudioSource>().Stop();

            Camera.main.GetComponent<CameraEffects>().Shake(0.2f, 0.3f, 0.6f);
            col.GetComponent<AudioSource>().Play();
            hasChangedDirection = false;
            ChangeDirection(0.1f);

            chargesCount++;
        }
        else if (col.CompareTag("StopZone2")) {
            gameObject.GetComponent<AudioSource>().Stop();

            Camera.main.GetComponent<CameraEffects>().Shake(0.2f, 0.3f, 0.6f);
            col.GetComponent<AudioSource>().Play();
            hasChangedDirection = false;
            ChangeDirection(-0.1f);

            chargesCount++;
        }

    }

    //Update for stop
    private void ChangeDirection(float dir) {
		// Only the first call after the flag is cleared takes effect: UpdateDirection calls this every
		// physics step, and a stop zone clears the flag to turn the boss around.
		if (!hasChangedDirection) {
			hasChangedDirection = true;

			myAnimator.SetBool ("Stoped", true);

			if (dir < 0)
				transform.rotation = Quaternion.Euler (Vector3.zero);
			else
				transform.rotation = Quaternion.Euler (Vector3.up*180);
			
			speed = 0;
			direction = dir;
		}
	}

	//Update for the next state
	private IEnumerator SetNextState(ElgarState nextState) {

        //End the actual state

	    myAnimator.SetBool ("Bouncing", false);
		myAnimator.SetBool ("Stalactite", false);
		myAnimator.SetBool ("Stoped", true);

		myRigidbody.velocity = new Vector2 (0,0);

		// A bouncing boss gets a non-bouncy material and 1.5 extra seconds to settle before the
		// reset.
		if (elgarState == ElgarState.BOUNCE) {
            GetComponent<CircleCollider2D>().sharedMaterial = stopBouncingMaterial; 
			yield return new WaitForSeconds (1.5f);
		}

		vulnerableTrigger.SetActive(true);

    	yield return new WaitForSeconds (1.0f);

		// Resets all flags and counters, which also ends isTransitioningState.
		InitialiseElgarToState (nextState);
	
	}

    //Falling the stalctites
	private void ScalactiteFall() {
		myAnimator.SetBool ("Stalactite", true);
        myRigidbody.AddForce(Vector2.up * 15, ForceMode2D.Impulse);
        Invoke("FreezeYOnScalactites", 0.6f);
		// functions to stop the stalactites in a blink with the cameras shake and the fall up
        Invoke("ReturnToGround", 2.5f);
        soundShout.GetComponent<AudioSource>().Play();
    }

    //Freeze the Y axis for physics
    void FreezeYOnScalactites() {
        myRigidbody.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
    }

    //Return to ground elgar position
    void ReturnToGround() {
        myRigidbody.AddForce(-Vector2.up * 25, ForceMode2D.Impulse);
        // Removes the Y freeze set earlier, keeping only rotation frozen.
        myRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
        Camera.main.GetComponent<CameraEffects>().Shake(1.0f, 0.7f, 0.35f);
        Invoke("StalactitePiecesFallPhysics", 0.5f);
    }
    
    //All the scalactites fall in different positions
	void StalactitePiecesFallPhysics() {
        objEscalactita1.GetComponent<AudioSource>().Play();
        // Each piece is respawned at height 12.5 in its own x band so pieces do not overlap.
        objEscalactita1.transform.position = new Vector2(Random.Range(-10f, -5f), 12.5f);
        objEscalactita1.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.5f, 3);

        objEscalactita2.transform.position = new Vector2(Random.Range(-4f, 1f), 12.5f);
        objEscalactita2.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.5f, 3);

        objEscalactita3.transform.position = new Vector2(Random.Range(2f, 7f), 12.5f);
        objEscalactita3.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.5f, 3);

        objEscalactita4.transform.position = new Vector2(Random.Range(8f, 14f), 12.5f);
        objEscalactita4.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.5f, 3);

        objEscalactita5.transform.position = new Vector2(Random.Range(15f, 20f), 12.5f);
        objEscalactita5.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.5f, 3);

        // The stalactite state ends only after this count reaches maxStalactites.
        Invoke("IncrementStalactitesCount", 1f);
    }

    //After all the scalactites fall increment the count
    void IncrementStalactitesCount() {
        stalactitesCount++;
        // Below maxStalactites, the next physics step starts another fall.
        hasStalactited = stalactitesCount >= maxStalactites;
    }

}
