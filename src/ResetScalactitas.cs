/*
 * Once the object falls below y = -50, it returns to y = 12.5 at the same x. Its gravity and
 * velocity are zeroed so it stays there.
 */
using UnityEngine;

public class ResetScalactitas : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.transform.position.y < -50)
        {

            this.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
            this.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            this.gameObject.transform.position = new Vector2(this.gameObject.transform.position.x, 12.5f);
        }
    }
}
