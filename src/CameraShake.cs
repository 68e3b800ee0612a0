/*
 * Shakes the object for the given seconds by moving its local position up to shakeAmount on every
 * axis each frame, then puts it back where the shake began.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
    public float shakeAmount = 0.5f;

    public void ShakeCamera (float seconds)
    {
        StartCoroutine(Shake(seconds));
    }

    IEnumerator Shake (float seconds)
    {
        Vector3 start = transform.localPosition;
        float a = shakeAmount;
        while (seconds > 0)
        {
            transform.localPosition = start + new Vector3(Random.Range(-a, a), Random.Range(-a, a), Random.Range(-a, a));
            seconds -= Time.deltaTime;
            yield return null;
        }
        transform.localPosition = start;
    }
}
