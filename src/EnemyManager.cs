/*
 * Runs a level's enemy waves from a comma-separated level record. setLevel fills EnemyIdsDic with
 * how many of each enemy type remain and sets the spawn timing, the scalapendra event and the
 * boss. Spawn, repeated every spawnTime seconds, creates enemies from the type with the most left,
 * and Update starts the scalapendra waves and the boss once their delays pass. Every spawned enemy
 * joins the static enemyList. GetClosestEnemy searches that list for targeting, and UIManager
 * watches it, along with EnemyIdsDic and endSpawn, to decide victory.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

public class EnemyManager : MonoBehaviour {
    public PlayerHealth playerHealth;
    public AudioController AudioController;
    public GameObject[] enemyPrefabs;
    public Transform[] spawnPoints;
    public Transform player;
    public CameraShake cameraShake;
    public CameraFollow cameraFollow;
    public UIManager uiManager;
    public FaceIconController faceIcon;
    private LevelManager levelManager;
    public int maxEnemyCount = 1;
    /// <summary>
    /// spawnTime and maxEnemyCountatOnce are replaced by setLevel in Start before InvokeRepeating
    /// reads them, so their inspector values have no effect at runtime.
    /// </summary>
    public float spawnTime = 3f;

    /// <summary>
    /// New enemies are added only while enemyList holds at most this many, so the live count can go
    /// past it by up to one batch or one scalapendra wave.
    /// </summary>
    public float maxEnemyShown = 30f;
    public int maxEnemyCountatOnce = 1;
    /// <summary>
    /// BossSpawn sets this to 1 for boss type 2 and to 2 otherwise, which matches the number of
    /// bosses it creates for types 0 to 2.
    /// </summary>
    public int bossCounter = 2;

    [Header("Scalapendra Properties")]
    public bool isScalapendra;
    public float ScalapendraInitDelay;
    private float scalapendraTimer;
    public bool ScalapendraDone;
    public GameObject ScalapendraPrefab;
    public GameObject[] ScalapendrasPoints;
    public GameObject[] ScalapendrasPointFX;
    public float ScalapendrasAmount;
    public float ScalapendrasFequance;
    public float ScalapedraTime;
    int[] enemyIds;
    [Header("Boss Properties")]
    public bool isMapBoss;

    public bool isBoss;
    public GameObject[] bossPrefab;
    /// <summary>
    /// Remaining count per enemy type id, and each id is also an index into enemyPrefabs. setLevel
    /// fills it, Spawn decrements it and BossSpawn clears it; UIManager needs it empty before it
    /// declares victory.
    /// </summary>
    public Dictionary<int, int> EnemyIdsDic = new Dictionary<int, int>();
    public float bossInitDelay;
    public GameObject[] BossPoints;
    public GameObject[] BossPointsAdditional;
    private float bossTimer;
    public bool bossDone;
    public bool endSpawn;
    /// <summary>
    /// Static, so it outlives scene loads; UIManager clears it when a level ends or the player goes
    /// back to the menu.
    /// </summary>
    public static List<EnemyHealth> enemyList = new List<EnemyHealth>();
    
    private int LevelId;
    public int enemyCounter;
    private int bossId;

    void Start()
    {

        endSpawn = false;

        levelManager = GetComponent<LevelManager>();
        LevelId = LevelManager.selectedLevelID; 
        setLevel(LevelId);
        

        // A boss map starts no regular waves; otherwise the first Spawn waits spawnTime and then
        // repeats at the same period.
        if (!isMapBoss) { InvokeRepeating("Spawn", spawnTime, spawnTime); }
        
    }


    void Update()
    {

        // The scalapendra event fires once, after ScalapendraInitDelay seconds, and never fires if
        // the boss has already appeared.
        if (isScalapendra)
        {
            scalapendraTimer += Time.deltaTime;

            if (scalapendraTimer >= ScalapendraInitDelay && !ScalapendraDone && !bossDone)
            {
                cameraShake.ShakeCamera(3);
                ScalapendraDone = true;
                AudioController.PlayMusic("scalapendra");
                uiManager.FlashText(Local.getInstance().getText("SclapendrasText"), 1f);
                faceIcon.Play("scalapendras");
                ScalapendrasSpawn();

            }
        }

        if(isBoss)
        {
            bossTimer += Time.deltaTime;

            // BossSpawn sets bossDone, so this call happens on one frame only.
            if(bossTimer >= bossInitDelay && !bossDone)
            {
                BossSpawn();
            }


        }


    }

    //Scalapendra

    private void ScalapendrasSpawn()
    {
        // Every effect prefab is placed at every point and parented to it, so ScalapendrasSpawning
        // can remove the effects by destroying the point's children when its waves end.
        for (int i = 0; i < ScalapendrasPoints.Length; i++)
        {
            foreach (GameObject fx in ScalapendrasPointFX)
            {
                GameObject ScalapendrasFX = Instantiate(fx, ScalapendrasPoints[i].transform.localPosition, Quaternion.identity) as GameObject;
                ScalapendrasFX.transform.SetParent(ScalapendrasPoints[i].transform);
                ScalapendrasFX.transform.localPosition = new Vector3(0, 0, 0);

            }

            StartCoroutine(ScalapendrasSpawning(ScalapendrasPoints[i].transform));

        }

        endSpawn = true;
    }

    IEnumerator ScalapendrasSpawning(Transform ScalapendraPoint)
    {
        float timer = 0f;
        // The timer only advances on a wave that actually spawned, so while enemyList is above
        // maxEnemyShown the loop keeps waiting without using up ScalapedraTime. With
        // ScalapedraTime 10 and ScalapendrasFequance 2, waves run at timer 0 and about 2, 4, 6 and
        // 8, and then the timer passes 10, which gives five waves. A boss appearing ends the loop
        // early.
        while (timer <= ScalapedraTime && !bossDone)
        {
            
            if (enemyList.Count() <= maxEnemyShown)
            {
                for (int i = 0; i < ScalapendrasAmount; i++)
                {
                    GameObject scalapendra = Instantiate(ScalapendraPrefab, ScalapendraPoint.position, Quaternion.identity) as GameObject;
                    EnemyAnimator scalapendraAnim = scalapendra.GetComponent<EnemyAnimator>();



                    EnemyHealth scalapendraHealth = scalapendra.GetComponent<EnemyHealth>();
                    scalapendraHealth.id = (enemyList.Count - 1);
                    enemyList.Add(scalapendraHealth);

                    scalapendraAnim.Appear();

                }
                timer += Time.deltaTime + ScalapendrasFequance;
            }
            yield return new WaitForSeconds(ScalapendrasFequance);
        }


        //cleaning fx
        int childs = ScalapendraPoint.transform.childCount;
        // Children are destroyed from the last index down, which removes everything parented to
        // the point, including the effects from ScalapendrasSpawn.
        for (int i = childs - 1; i >= 0; i--)
        {
            Destroy(ScalapendraPoint.transform.GetChild(i).gameObject);
        }

        yield return null;

    }



    //Boss
    public void BossSpawn()
    {

        //killing all enemy
        foreach (EnemyHealth enemy in enemyList) { Destroy(enemy.gameObject); }
        // After every listed enemy is destroyed, the list is emptied so that only the new bosses
        // are counted from here on.
        enemyList.Clear();


        if(bossId == 2) { bossCounter = 1; } else { bossCounter = 2;}

        // Picks the boss point farthest from the player by squared distance. index is kept because
        // BossPointsAdditional is read at the same position for the second boss, so the two arrays
        // must line up.
        Transform BossPoint = null;
        float dist = 0;
        Vector3 position = player.position;
        int i = 0;
        int index = 0;
        foreach (GameObject t in BossPoints)
        {
            Vector3 diff = (t.transform.position - position);
            float curDistance = diff.sqrMagnitude;
            if (curDistance > dist)
            {
                dist = curDistance;
                BossPoint = t.transform;
                index = i;
            }
            i++;
        }


        // Types 0 and 1 spawn a pair, one at the chosen point and one at its matching additional
        // point, each type with its own music. Type 2 spawns a single boss whose health is handed
        // to the UI.
        if(bossId == 0)
        {
            GameObject boss = Instantiate(bossPrefab[bossId], BossPoint.position, BossPoint.rotation) as GameObject;
            GameObject boss2 = Instantiate(bossPrefab[bossId], BossPointsAdditional[index].transform.position, BossPointsAdditional[index].transform.rotation) as GameObject;
            cameraFollow.MoveTo(boss.transform, 1f, 9f);
            AudioController.PlayMusic("boss");

            EnemyHealth bossHealthTemp = boss.GetComponent<EnemyHealth>();
            bossHealthTemp.id = enemyList.Count - 1;
            enemyList.Add(bossHealthTemp);

            EnemyHealth bossHealthTemp2 = boss2.GetComponent<EnemyHealth>();
            bossHealthTemp2.id = enemyList.Count - 1;
            enemyList.Add(bossHealthTemp2);

            EnemyAnimator bossAnimator = boss.GetComponent<EnemyAnimator>();
            bossAnimator.Appear();
            EnemyAnimator boss2Animator = boss2.GetComponent<EnemyAnimator>();
            boss2Animator.Appear();

        }

        if(bossId == 1)
        {

            cameraShake.ShakeCamera(2);
            GameObject boss = Instantiate(bossPrefab[bossId], BossPoint.position, BossPoint.rotation) as GameObject;
            GameObject boss2 = Instantiate(bossPrefab[bossId], BossPointsAdditional[index].transform.position, BossPointsAdditional[index].transform.rotation)  as GameObject;
            
            cameraFollow.MoveTo(boss.transform, 1f, 9f);
            AudioController.PlayMusic("boss2");
            

            EnemyHealth bossHealthTemp = boss.GetComponent<EnemyHealth>();
            bossHealthTemp.id = enemyList.Count - 1;
            enemyList.Add(bossHealthTemp);

            EnemyHealth bossHealthTemp2 = boss2.GetComponent<EnemyHealth>();
            bossHealthTemp2.id = enemyList.Count - 1;
            enemyList.Add(bossHealthTemp2);

            EnemyAnimator bossAnimator = boss.GetComponent<EnemyAnimator>();
            bossAnimator.Appear();
            EnemyAnimator boss2Animator = boss2.GetComponent<EnemyAnimator>();
            boss2Animator.Appear();

        }

        if(bossId == 2)
        {
            GameObject boss = Instantiate(bossPrefab[bossId], BossPoint.position, BossPoint.rotation) as GameObject;
            cameraFollow.MoveTo(boss.transform, 1f, 9f);
            AudioController.PlayMusic("boss3");
            EnemyHealth bossHealthTemp = boss.GetComponent<EnemyHealth>();
            bossHealthTemp.id = enemyList.Count - 1;
            enemyList.Add(bossHealthTemp);
            EnemyAnimator bossAnimator = boss.GetComponent<EnemyAnimator>();
            bossAnimator.Appear();

            // Only this single boss is handed to the UI; the paired types leave
            // uiManager.bossHealth untouched.
            uiManager.bossHealth = bossHealthTemp;
        }




        // bossDone stops Spawn, the scalapendra loops and any further BossSpawn calls from Update.
        bossDone = true;
        endSpawn = true;
        uiManager.FlashText(Local.getInstance().getText("BossText"), 1f);
        faceIcon.Play("boss");
        // Clearing the dictionary drops regular enemies not yet spawned, and with endSpawn set,
        // victory now depends only on the bosses in enemyList dying.
        EnemyIdsDic.Clear();

    }


    /// <summary>
    /// Called by InvokeRepeating. It creates nothing once the boss is out, when no enemy types
    /// remain, or while enemyList is above maxEnemyShown.
    /// </summary>
    public void Spawn()
    {
        if(!bossDone)
        {
            if (EnemyIdsDic.Count > 0 && enemyList.Count() <= maxEnemyShown)
            {
                // The int overload of Random.Range excludes its upper bound, so a batch has 1 to
                // maxEnemyCountatOnce minus one enemies: with 4 it spawns 1, 2 or 3. With 1 the
                // range is empty and the call returns 1.
                int randomEnemyCount = UnityEngine.Random.Range(1, maxEnemyCountatOnce);
                for (int i = 0; i < randomEnemyCount; i++)
                {
                    // enemyCounter is incremented even on the pass that returns because the player
                    // is dead.
                    enemyCounter++;
                    // Once the player is dead no more enemies are created, and the return also
                    // skips the endSpawn update below.
                    if (playerHealth.currentHealth <= 0f)
                    {
                        return;
                    }

                    int spawnPointIndex = UnityEngine.Random.Range(0, spawnPoints.Length);
                    // The type with the most left is used and its count lowered; at zero the type
                    // is removed, so GetRandomEnemyId never picks an exhausted type.
                    int id = GetRandomEnemyId();
                    EnemyIdsDic[id] = EnemyIdsDic[id] - 1;
                    if (EnemyIdsDic[id] <= 0)
                    {
                        EnemyIdsDic.Remove(id);
                    }
                    Vector3 spawnPoint = spawnPoints[spawnPointIndex].position;

                    // The spawn position is clamped into a fixed box on x and z and kept at or
                    // above y 0.
                    if (spawnPoint.x < -245f) { spawnPoint.x = -245f; }
                    if (spawnPoint.x > 320f) { spawnPoint.x = 320f; }
                    if (spawnPoint.z > 200f) { spawnPoint.z = 200f; }
                    if (spawnPoint.z < -145f) { spawnPoint.z = -145f; }
                    if (spawnPoint.y < 0f) { spawnPoint.y = 0f; }


                    GameObject enemyPrefab = enemyPrefabs[id];
                    GameObject enemy = Instantiate(enemyPrefab, spawnPoint, Quaternion.identity) as GameObject;
                    enemy.transform.LookAt(player);

                    EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();


                    enemyHealth.id = enemyList.Count - 1;
                    enemyList.Add(enemyHealth);

                    EnemyFX enemyFX = enemy.GetComponent<EnemyFX>();

                    enemyFX.StartAppear(0f);

                    EnemyAnimator enemyAnimator = enemy.GetComponent<EnemyAnimator>();

                    enemyAnimator.Appear();

                    // Ends the batch early once every type is used up, because the next lookup
                    // would have no type left to take.
                    if (EnemyIdsDic.Count == 0)
                    {
                        break;
                    }
                }
            }
        }



        // Without a boss, this is set on every call, even before any enemy has spawned; victory
        // still waits for EnemyIdsDic to empty and enemyList to clear.
        if(!isBoss)
        {
            endSpawn = true;
        }



    }

    /// <summary>
    /// Checks only enemies that are still alive and done appearing, and measures distance to each
    /// enemy's TargetPoint rather than its root. It returns that TargetPoint transform, or null if
    /// none is within range. Range uses the true distance and the nearest enemy is chosen by
    /// squared distance, which ranks them the same way.
    /// </summary>
    public static Transform GetClosestEnemy(Transform player, float range)
    {
        Transform closestEnemy = null;
        float closestDistance = Mathf.Infinity;
        Vector3 position = player.position;

        foreach (EnemyHealth enemy in enemyList)
        {


            if (enemy.currentHealth > 0f && enemy.GetComponent<EnemyAnimator>().isAppear)
            {

                if (Vector3.Distance(player.position, enemy.GetComponent<EnemyTarget>().TargetPoint.position) < range)
                {
                    Vector3 diff = (enemy.GetComponent<EnemyTarget>().TargetPoint.position - position);
                    float curDistance = diff.sqrMagnitude;
                    if (curDistance < closestDistance)
                    {
                        closestDistance = curDistance;
                        closestEnemy = enemy.GetComponent<EnemyTarget>().TargetPoint;
                    }
                }
            }
        }




        return closestEnemy;
    }

    public void setLevel(int levelID)
    {
        // Field 0 of the record is not read here. Field 1 is a ;-separated list of id:count pairs:
        // 0:5;2:3 gives five of type 0 and three of type 2, and an empty field leaves the
        // dictionary empty. Fields 2 to 11 are, in order, batch size, spawn period, scalapendra
        // flag, delay, wave size, wave period, duration, boss flag, boss delay and boss type. A
        // missing or malformed field makes a Parse call throw.
        string[] data = levelManager.GetLevelData(levelID).Split(',');

        if(data[1] != string.Empty)
        {


            string[] temp = data[1].Split(';');
            for(int i = 0; i < temp.Length; i++)
            {
                // A duplicate id in the list makes Add throw.
                int id =  int.Parse(temp[i].Split(':')[0]);

                int count = int.Parse(temp[i].Split(':')[1]);

                EnemyIdsDic.Add(id, count);

            }


        }
        maxEnemyCountatOnce = int.Parse(data[2]);
        // Floats are parsed with the invariant culture, so the record must use a dot as the
        // decimal separator whatever the device locale.
        spawnTime = float.Parse(data[3], CultureInfo.InvariantCulture);
        isScalapendra = Boolean.Parse(data[4]);
        ScalapendraInitDelay = float.Parse(data[5], CultureInfo.InvariantCulture);
        ScalapendrasAmount = float.Parse(data[6], CultureInfo.InvariantCulture);
        ScalapendrasFequance = float.Parse(data[7], CultureInfo.InvariantCulture);
        ScalapedraTime = float.Parse(data[8], CultureInfo.InvariantCulture);
        isBoss = bool.Parse(data[9]);
        bossInitDelay = float.Parse(data[10], CultureInfo.InvariantCulture);
        bossId = int.Parse(data[11]);
    }


    /// <summary>
    /// Returns the type with the largest remaining count. Because the comparison is &lt;=, a tie
    /// goes to the key met later in the enumeration, and an empty dictionary returns 0.
    /// </summary>
    public int GetRandomEnemyId()
    {
        int maxCount = 0;
        int id = 0;
        foreach (int enemyID in EnemyIdsDic.Keys)
        {
            if(maxCount <= EnemyIdsDic[enemyID])
            {
                maxCount = EnemyIdsDic[enemyID];
                id = enemyID;
            }

        }

        return id;
    }


}
