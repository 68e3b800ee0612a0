/*
 * Spawns effect prefabs for an enemy: blood at a given point right away, and the appear effect at
 * wherever the enemy stands once the delay has passed.
 */
using UnityEngine;
using System.Collections;

public class EnemyFX : MonoBehaviour
{
    public GameObject bloodPrefab;
    public GameObject appearPrefab;

    public void GroundBlood (Vector3 point)
    {
        Instantiate(bloodPrefab, point, Quaternion.identity);
    }

    public void StartAppear (float delay)
    {
        StartCoroutine(Appear(delay));
    }

    IEnumerator Appear (float delay)
    {
        yield return new WaitForSeconds(delay);
        Instantiate(appearPrefab, transform.position, Quaternion.identity);
    }
}
