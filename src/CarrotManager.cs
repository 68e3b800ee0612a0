/*
 * Drops a carrot at a random carrot point from time to time, keeping at most one carrot in the
 * scene. SpawnCarrot runs forever from Start and waits a random 30 to spawnDelay seconds between
 * tries.
 */
using UnityEngine;
using System.Collections;

public class CarrotManager : MonoBehaviour {


    public Transform[] carrotPoints;
    public GameObject carrotPrefab;
    public float spawnDelay;

	// Use this for initialization
	void Start () {
       StartCoroutine(SpawnCarrot());
	}

    public IEnumerator SpawnCarrot()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(30f, spawnDelay));
            int i = Random.Range(0, carrotPoints.Length);
            // A point with a child holds a carrot, so this count tells whether any carrot is still
            // out; while one is out, the try is skipped until the next wait.
            int carrotsCount = 0;
            //carrots count
            foreach (Transform carrotPoint in carrotPoints)
            {
                if(carrotPoint.childCount > 0)
                {
                    carrotsCount++;
                }
            }


            if (carrotPoints[i].childCount == 0 && carrotsCount == 0)
            {

                GameObject carrot = Instantiate(carrotPrefab) as GameObject;
                carrot.transform.parent = carrotPoints[i].transform;
                carrot.transform.localPosition = new Vector3(0, 0, 0);
                carrot.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            }

            yield return null;
        }


    }


}
