/*
 * Plays the Animator's Appear trigger, then sets isAppear after appearTime seconds; nothing in
 * this class sets it back to false.
 */
using UnityEngine;
using System.Collections;

/// <summary>isAppear turns true appearTime seconds after Appear().</summary>
public class EnemyAnimator : MonoBehaviour
{
    public float appearTime = 1f;
    public bool isAppear;

    public void Appear ()
    {
        GetComponent<Animator>().SetTrigger("Appear");
        StartCoroutine(Appeared());
    }

    IEnumerator Appeared ()
    {
        yield return new WaitForSeconds(appearTime);
        isAppear = true;
    }
}
