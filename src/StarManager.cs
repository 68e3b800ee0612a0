/*
 * Spawns stars the same way the carrot spawner does: an endless coroutine waits a random 30 to
 * spawnDelay seconds, then places a star at a random point only when no point holds one, so at
 * most one star exists at a time. SpawnFairy separately creates a fairy at a fixed point and gives
 * it the player transform.
 */
using UnityEngine;
using System.Collections;

public class StarManager : MonoBehaviour {


    public Transform[] starPoints;
    public GameObject starPrefab;
    public float spawnDelay;
    public GameObject fairyPrefab;
    public Transform spawnFairyPoint;
    public Transform player;

	// Use this for initialization
	void Start () {
        StartCoroutine(SpawnStar());
	}

    public IEnumerator SpawnStar()
    {
        while(true)
        {
            yield return new WaitForSeconds(Random.Range(30f, spawnDelay));
            int i = Random.Range(0, starPoints.Length);
            // A point with a child holds a star; any nonzero count skips this try.
            int starsCount = 0;
            
            //stars count
            foreach (Transform starPoint in starPoints)
            {
                if (starPoint.childCount > 0)
                {
                    starsCount++;
                }
            }
            
            if (starPoints[i].childCount == 0 && starsCount == 0)
            {
                
                GameObject star = Instantiate(starPrefab) as GameObject;
                star.transform.parent = starPoints[i].transform;
                star.transform.localPosition = new Vector3(0, 0, 0);
                star.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            
            }

            yield return null;
        }
    

    }

    /// <summary>
    /// The player reference is set right after Instantiate, so it is in place before the fairy's
    /// first Update.
    /// </summary>
    public void SpawnFairy()
    {
        GameObject fairy =  Instantiate(fairyPrefab, spawnFairyPoint.position, Quaternion.identity) as GameObject;

        fairy.GetComponent<Fairy>().player = player;
    }






}
