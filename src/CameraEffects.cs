/*
 * Shakes this object's local position and z rotation with random offsets while a shake is active.
 * Shake starts a shake and Update applies it every frame. The RemoveShake coroutine then fades
 * both forces to zero and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class CameraEffects : MonoBehaviour {
    private float elapsedTime;

    private float linearForce;
    private float rotationForce;
    private bool isShaking; 

    void Start () {
        isShaking = false;
    }
	
	void Update () {
        if (isShaking) {
            ShakeCamera();
        }
	}
    
    // Shake the camera through the time using the inputs to move and rotate the camera within the shake
    public void Shake(float time, float linearForceMagnitude, float rotationForceMagnitude) {
        // A call made while a shake is running is ignored, so a shake is never extended or
        // restarted.
        if (!isShaking) {
            isShaking = true;
            linearForce = linearForceMagnitude;
            rotationForce = rotationForceMagnitude;

            StartCoroutine(RemoveShake(time));
        }  
    }

    private IEnumerator RemoveShake(float t) {
        
        yield return new WaitForSeconds(t);
        float time = 0.0f;
        // Full force lasts t seconds, then fades over t/2; for example, Shake(0.2, ...) fades over
        // 0.1 seconds.
        float duration = t / 2.0f;

        float linearI = linearForce;
        float rotationI = rotationForce;
        
        while (time < 1.0f) {
            time += Time.deltaTime / duration;
            linearForce = Mathf.Lerp(linearI, 0.0f, time);
            rotationForce = Mathf.Lerp(rotationI, 0.0f, time);
            yield return null;
        }

        isShaking = false;        
    }
    
    private void ShakeCamera() {
        Vector2 randomPosition = Random.insideUnitCircle * linearForce;
        Vector3 transformPosition = transform.localPosition;
        
        // x and y are replaced rather than offset, so the shake centres on the parent's origin.
        transformPosition.x = randomPosition.x;
        transformPosition.y = randomPosition.y;

        transform.localPosition = transformPosition;
        
        float randomRotation = Random.Range(-rotationForce, rotationForce);

        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, randomRotation);
    }
}
