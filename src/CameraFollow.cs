using UnityEngine;
using System.Collections;

/// <summary>Follows target at its start offset; MoveTo follows another target for a while.</summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float smoothing = 5f;
    Transform player;
    float playerSmoothing;
    Vector3 offset;

    void Start ()
    {
        player = target;
        playerSmoothing = smoothing;
        offset = transform.position - target.position;
    }

    void Update ()
    {
        // A followed target that is destroyed hands the camera back to the player.
        if (target == null) target = player;
        transform.position = Vector3.Lerp(transform.position, target.position + offset, smoothing * Time.deltaTime);
    }

    public void MoveTo (Transform target, float smoothing, float seconds)
    {
        this.target = target;
        this.smoothing = smoothing;
        StartCoroutine(Back(seconds));
    }

    IEnumerator Back (float seconds)
    {
        yield return new WaitForSeconds(seconds);
        target = player;
        smoothing = playerSmoothing;
    }
}
