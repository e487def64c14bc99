using UnityEngine;

public class PlatformMovement : MonoBehaviour
{

    /// <summary>
    /// Both ends are local positions of the moving child.
    /// </summary>
    private Vector2 posA; // Start location
    private Vector2 posB; // Other end location
    private Vector2 nexPos; // Location currently moved towards

    private GameObject player;

    [SerializeField] private float speed;
    [SerializeField] private Transform childTransform;
    [SerializeField] private Transform transformB;

    private bool incolision;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        incolision = false;
        posA = childTransform.localPosition;
        posB = transformB.localPosition;
        nexPos = posB;
    }

    //runs on the fixed physics timestep
    private void FixedUpdate()
    {
        Move();

        if (incolision)
        {
            Debug.Log("incolision");
            // Detaches the player once its x leaves the ends' range in world space; this range test
            // needs posA.x to be the smaller value.
            if(player.transform.position.x < childTransform.parent.TransformPoint(posA).x || player.transform.position.x > childTransform.parent.TransformPoint(posB).x)
            {
                Debug.Log("delete colision");
                player.transform.SetParent(null);
                incolision = false;
            }
        }
    }

    private void Move()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so speed is units per second.
        childTransform.localPosition = Vector2.MoveTowards(childTransform.localPosition, nexPos, speed * Time.deltaTime);
        // The destination switches once the child is within 0.1 units of it.
        if (Vector2.Distance(childTransform.localPosition, nexPos) <= 0.1)
        {
            ChangeDestination();
        }
    }

    private void ChangeDestination()
    {
        // Toggles between the ends; any target other than posA becomes posA.
        nexPos = nexPos != posA ? posA : posB;
    }
    
}
