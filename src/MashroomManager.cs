/*
 * Grows mushrooms at random points. Every spawnDelay seconds SpawnMashroom picks one point and,
 * only if that point is empty, places a mushroom there at a tenth of full size and starts
 * MashroomRise. Unlike the carrot and star spawners, several points can hold a mushroom at once,
 * and a try that lands on an occupied point is skipped.
 */
using UnityEngine;
using System.Collections;

public class MashroomManager : MonoBehaviour {


    public Transform[] mashroomPoints;
    public GameObject mashroomPrefab;
    public float spawnDelay;

	// Use this for initialization
	void Start () {
        
        InvokeRepeating("SpawnMashroom", spawnDelay, spawnDelay);

      
	}
	
    public void SpawnMashroom()
    {

        int i = Random.Range(0, mashroomPoints.Length);
        if(mashroomPoints[i].childCount == 0)
        {
            GameObject mashroom =  Instantiate(mashroomPrefab) as GameObject;
            mashroom.transform.parent = mashroomPoints[i].transform;
            mashroom.transform.localPosition = new Vector3(0, 0, 0);
            mashroom.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            StartCoroutine(MashroomRise(mashroom));



        }



    }


    IEnumerator MashroomRise(GameObject mashroom)
    {
        float progress = 0;
        Vector3 InitialScale = mashroom.transform.localScale;
        Vector3 FinalScale = new Vector3(1, 1, 1);
        float TimeScale = 1f;
        // progress rises by the frame time, so growing from 0.1 to full scale takes about one
        // second. The loop ends early if the mushroom is destroyed meanwhile, and the final step
        // snaps the scale to exactly 1 because the last frame can stop short of it.
        while (progress <= 1)
        {
            if (mashroom != null)
            {
                mashroom.transform.localScale = Vector3.Lerp(InitialScale, FinalScale, progress);

                progress += Time.deltaTime * TimeScale;
                yield return null;
            }
            else
            {
                break;
            }
        }

        if (mashroom != null)
        {
            mashroom.transform.localScale = FinalScale;
        }

     
    }
    
}
