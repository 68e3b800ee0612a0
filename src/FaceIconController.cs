/*
 * Plays the named Animator state on this object's Animator.
 */
using UnityEngine;

public class FaceIconController : MonoBehaviour
{
    public void Play (string name)
    {
        GetComponent<Animator>().Play(name);
    }
}
