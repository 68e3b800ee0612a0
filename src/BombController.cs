/*
 * Lets the player drop timed fire and plasma bombs, counted against the saved mine stock. Pressing
 * Q or E calls SetFireBomb or SetPlasmaBomb, which spend one bomb, update its UI counter, spawn
 * the bomb at the player and start StaticBombTimer. That coroutine shows a floating countdown and
 * then calls Explosion. Explosion spawns the effect and repeatedly kills or damages the nearest
 * enemy that EnemyManager.GetClosestEnemy finds within bombRadius. UIManager.setPlayerData writes
 * the remaining counts back to the player data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BombController : MonoBehaviour {


    public int fireBombCount;
    public int plasmaBombCount;
    public Text fireBombCountUI;
    public Text plasmaBombCountUI;

    public GameObject fireBombPrefab;
    public GameObject plasmaBombPrefab;

    public float BombTime;

    public float bombForce;
    public float bombRadius;
    
    public GameObject ExploisionFXPrefab;
    public GameObject ExploisionFXPlasmaPrefab;
    public GameObject TimerPrefab;

    bool isRemoteBomb;

    GameObject remoteBomb;
    public AudioClip explosionSound;

    public int explosionFireHits = 5;
    public int explosionPlasmaHits = 10;
    void Start()
    {
        // Mine slot 0 holds the fire bomb and slot 1 the plasma bomb; UIManager.setPlayerData
        // saves the counts back to the same slots.
        PlayerData playerdata = GetComponent<PlayerInfo>().GetPlayerData();
        fireBombCount = playerdata.mines[0].count;
        plasmaBombCount = playerdata.mines[1].count;
        fireBombCountUI.text = fireBombCount.ToString();
        plasmaBombCountUI.text = plasmaBombCount.ToString();
    }

    public void SetFireBomb()
    {
        if(fireBombCount > 0)
        {
            fireBombCount--;
            fireBombCountUI.text = fireBombCount.ToString();

            GameObject staticBomb = Instantiate(fireBombPrefab, transform.position, Quaternion.identity) as GameObject;

            StartCoroutine(StaticBombTimer(staticBomb, true, false));
        }

    }

    public void SetPlasmaBomb()
    {
        if (plasmaBombCount > 0)
        {
            plasmaBombCount--;
            plasmaBombCountUI.text = plasmaBombCount.ToString();

            GameObject staticBomb = Instantiate(plasmaBombPrefab, transform.position, Quaternion.identity) as GameObject;

            StartCoroutine(StaticBombTimer(staticBomb, false, true));
        }

    }



    /// <summary>
    /// The two flags choose the effect and hit count in Explosion; both callers here pass exactly
    /// one of them as true.
    /// </summary>
    IEnumerator StaticBombTimer(GameObject staticBomb, bool isFireBomb, bool isPlasmaBomb)
    {
        float timer = BombTime;
        Vector3 timerPOS = staticBomb.transform.position;
        timerPOS.y += 2f;
 
        GameObject timerGO =  Instantiate(TimerPrefab, timerPOS, Quaternion.identity) as GameObject;
        TextMesh timerMesh = timerGO.GetComponentInChildren<TextMesh>();
        Camera camera = Camera.main;
        while (timer > 0)
        {
            // Turning the label toward the main camera every frame keeps it readable as the camera
            // moves.
            timerGO.transform.LookAt(camera.transform);
            // The number shown is the remaining time truncated, so with BombTime 3 it reads 3 only
            // on the first frame, then 2, 1 and 0 before the blast.
            timerMesh.text = ((int)timer).ToString();
            timer -= Time.deltaTime;
            yield return null;
        }
        Destroy(timerGO);
        Explosion(staticBomb, isFireBomb, isPlasmaBomb);
        audio.PlayOneShot(explosionSound);
        yield return null;
    }

    public void Explosion(GameObject bomb, bool isFireBomb, bool isPlasmaBomb)
    {
        int hits = 0;

        // hits caps how many enemies one blast can hit, 5 for fire and 10 for plasma by default;
        // if both flags were true, the plasma values would win and both effects would spawn.
        if(isFireBomb){
            hits = explosionFireHits;
            Instantiate(ExploisionFXPrefab, bomb.transform.position, Quaternion.identity);
        }
        
        if(isPlasmaBomb){
            hits = explosionPlasmaHits;
            Instantiate(ExploisionFXPlasmaPrefab, bomb.transform.position, Quaternion.identity);
        }

        for(int i = 0; i < hits; i++){
            // Each pass asks again for the nearest living, fully appeared enemy in range, and the
            // loop stops early once none is left within bombRadius.
            Transform closestEnemy = EnemyManager.GetClosestEnemy(bomb.transform, bombRadius);
            if (closestEnemy == null) { break;}
            closestEnemy.GetComponent<EnemyFX>().GroundBlood(closestEnemy.transform.position);
            // Ordinary enemies die outright, but a boss only takes 20 damage per hit, so later
            // passes can hit the same boss again while it stays nearest and alive.
            if (!closestEnemy.GetComponent<EnemyHealth>().isBoss)
            {
                closestEnemy.GetComponent<EnemyHealth>().Death();
            }
            else
            {
                closestEnemy.GetComponent<EnemyHealth>().TakeDamage(20f);
            }
            
        }

        Destroy(bomb);
    }

    void Update()
    {
        // Keyboard shortcuts for the two bomb types; each call does nothing when that bomb count
        // is zero.
        if(Input.GetKeyDown(KeyCode.Q)) { SetFireBomb();}
        if(Input.GetKeyDown(KeyCode.E)) { SetPlasmaBomb();}
    }




}
