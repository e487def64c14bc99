/*
 * Runs the egg landing intro. On a first visit, once the egg falls to y 0 or below, it plays the
 * landing animation and after 1.8 seconds moves the player to the egg, shows the intro dialog and
 * marks the scene as seen. On later visits Update moves the player to StartPoint and removes the
 * egg at once. Either way the camera is set to follow the player.
 */
using UnityEngine;
using System.Collections;

public class introIth : MonoBehaviour {

    private Animator myAnimator;
    private GameObject player;
    private GameObject dialog;
    private Camera myCamera;
    private PlayerState playerState;
    private Transform startPoint;

	// Use this for initialization
	void Start () 
    {
        myAnimator = gameObject.GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");
        dialog = GameObject.FindGameObjectWithTag("DialogIntroITH");
        playerState = GameObject.FindGameObjectWithTag("PlayerState").GetComponent<PlayerState>();
        startPoint = GameObject.Find("StartPoint").GetComponent<Transform>();
        dialog.SetActive(false);
        myCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (!playerState.hasSeenScene1 && gameObject.transform.position.y <= 0)
        {
            myAnimator.SetBool("eggland", true);
            StartCoroutine(KillEgg(1.8f));
        }
        else if (playerState.hasSeenScene1)
        {
            RelocatePlayerAndRemoveEgg(startPoint.position);
        }
	}

	IEnumerator KillEgg (float howmanyseconds) 
    {
		yield return new WaitForSeconds(howmanyseconds);
        RelocatePlayerAndRemoveEgg(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y));
        dialog.SetActive(true);
        playerState.hasSeenScene1 = true;
	}


    private void RelocatePlayerAndRemoveEgg(Vector2 initialPosition)
    {
        player.transform.position = initialPosition;
        Camera.main.GetComponent<CameraFollow>().target = player.transform;
        // Disabling this object stops Update from running again.
        gameObject.SetActive(false);
    }
}
