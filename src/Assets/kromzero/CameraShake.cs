/*
 * DoShake records the resting local position unless a shake is running, then resets the timer.
 * Each Update returns the camera to rest and, while time is left, offsets x and y randomly within
 * shakeStrength.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float shakeDuration = 0.5f;
    public float shakeStrength = 0.2f;

    float shakeTimeLeft;
    Vector3 originalPosition;

    //The game stops time right after a shake, so the shake runs on unscaled time
    public void DoShake()
    {
        if (shakeTimeLeft <= 0)
        {
            originalPosition = transform.localPosition;
        }
        shakeTimeLeft = shakeDuration;
    }

    void Update()
    {
        if (shakeTimeLeft > 0)
        {
            shakeTimeLeft -= Time.unscaledDeltaTime;
            // Returning to rest first keeps the random offsets from adding up, and the last step
            // leaves the camera exactly at rest.
            transform.localPosition = originalPosition;

            if (shakeTimeLeft > 0)
            {
                transform.localPosition += new Vector3(Random.Range(-shakeStrength, shakeStrength), Random.Range(-shakeStrength, shakeStrength), 0);
            }
        }
    }
}
