/*
 * Walks a monster sideways at monsterSpeed, turns it around when it touches a Babosa or a stop
 * zone, and holds it still once its animator's death flag is set.
 */
using UnityEngine;

public class enemy : MonoBehaviour
{

    private Rigidbody2D myRigidbody;
    private Animator myAnimator;

    [SerializeField] private float monsterSpeed;
    [SerializeField] private bool startToLeft;

    /// <summary>
    /// Either -1 (left) or 1 (right); it is multiplied by monsterSpeed to give the x velocity, so a
    /// speed of 2 moving left gives -2.
    /// </summary>
    private int monsterDirection;

    // Use this for initialization
    void Start ()
    {
        if (startToLeft)
        {
            monsterDirection = -1;
        }
        else
        {
            monsterDirection = 1;
        }

        myAnimator = GetComponent<Animator>();
        myRigidbody = GetComponent<Rigidbody2D>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!myAnimator.GetBool("death"))
        {
            // The vertical velocity is forced to 0 every frame, so the monster keeps moving only
            // sideways.
            myRigidbody.velocity = new Vector2(monsterSpeed * monsterDirection, 0f);
        }
        else
        {
            myRigidbody.velocity = new Vector2(0f, 0f);
        }
    }

    void OnTriggerEnter2D (Collider2D col)
    {
        //CAMBIO DE DIRECCIÓN AL ENTRAR EN CONTACTO CON BABOSA
        if (col.CompareTag("Babosa"))
        {
            // A Babosa reverses the current direction; flipX ends up true when the monster moves
            // right and false when it moves left.
            if (monsterDirection == 1)
            {
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
                monsterDirection = -1;
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
                monsterDirection = 1;
            }
        }
        //al entrar en contacto con stopZone
        if (col.CompareTag("StopZone1"))
        {
            // Stop zones set a fixed direction instead of reversing it: StopZone1 always sends the
            // monster right and StopZone2 always sends it left, so touching the same zone again
            // cannot turn it back.
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
            monsterDirection = 1;
        }

        if (col.CompareTag("StopZone2"))
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
            monsterDirection = -1;
        }
    }
}
