/*
 * Decides when a level ends, and handles the end screen, flash messages and saving progress.
 * Update starts EndScreen once: game over when the player's health reaches 0, or victory when
 * EnemyManager has nothing alive or left to spawn. After restartDelay it loads the next scene
 * through the Loading scene. EndScreen plays the result, advances the level on a first clear and
 * calls setPlayerData. setPlayerData writes ammo, surviving guards, score, currency and bomb
 * counts back to the player data and clears the static player and enemy lists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIManager : MonoBehaviour
{
    
    public PlayerHealth playerHealth;
    public BombController bombController;

    public float GameOverScreenDelay;


    public AudioController audioController;
    public AudioClip victoryClip;
    public AudioClip gameoverClip;

   
    public Text flashText;

    public float restartDelay = 5f;

    Animator anim;

    float restartTimer;
    bool GameOverStarted;
    bool VictoryStarted;
    private bool bossAlive = true;
    private bool bossAlive2 = true;

    private bool isEndGame;
    public EnemyHealth bossHealth;
    public EnemyHealth bossHealth2;
    public Text endText;
    public int LevelsCount = 8;
    public EnemyManager enemyManager;
    private int LevelId;
    
    void Awake ()
    {
        
        anim = GetComponent <Animator> ();
        PlayerData playerData = playerHealth.GetComponent<PlayerInfo>().GetPlayerData();
        // LevelId comes from the saved player data, while the level being played is
        // LevelManager.selectedLevelID; EndScreen compares the two.
        LevelId = playerData.level;

    }


    void Update ()
    {

        if (playerHealth.currentHealth <= 0 && !GameOverStarted)
       {
            
           GameOverStarted = true;
           StartCoroutine(EndScreen("GameOver!"));
       }
       // Victory needs every spawned enemy gone, no types left to spawn, spawning marked as
       // finished and, on scalapendra levels, the scalapendra event already started. It cannot
       // start once game over has begun.
       if (EnemyManager.enemyList.Count == 0 && enemyManager.EnemyIdsDic.Count == 0)
       {
            if (enemyManager.endSpawn && (!enemyManager.isScalapendra || enemyManager.ScalapendraDone))
            {
                if (!GameOverStarted && !VictoryStarted)
                {   
                
                    VictoryStarted = true;
                    StartCoroutine(EndScreen("You Win!"));
                }
             }
        }

        if(GameOverStarted || VictoryStarted)
        {
            restartTimer += Time.deltaTime;
        }
        
        // Both outcomes start this same timer, so GameOverScreenDelay must stay below restartDelay
        // for the end screen and save to happen before the scene loads. With LevelsCount 8, a win
        // that moves LevelId to 9 loads EndGame, and anything else reloads StartLevel.
        if (restartTimer >= restartDelay)
        {
            if(LevelId <= LevelsCount || GameOverStarted)
            {
                LoadingScreen.SceneName = "StartLevel";
                Application.LoadLevel("Loading");
            }
            if(LevelId > LevelsCount && VictoryStarted)
            {
                isEndGame = true;
                LoadingScreen.SceneName = "EndGame";
                Application.LoadLevel("Loading");
            }
           
        }
    }





    IEnumerator EndScreen(string endString)
	{
        // timeScale is reset to 1 because WaitForSeconds runs on scaled time and would stall if
        // the game were paused.
        Time.timeScale = 1f;
        audioController.audio.Stop();
        yield return new WaitForSeconds(GameOverScreenDelay);

        if (playerHealth.GetComponent<PlayerController>().isMutant)
        {
            playerHealth.GetComponent<PlayerController>().DeSetMutant();
        }

        if (GameOverStarted)
        {
            audio.clip = gameoverClip;
            audio.Play();

            Debug.Log("Game Over");
            anim.SetTrigger("GameOver");
        }

        if (VictoryStarted)
        {
            audio.clip = victoryClip;
            audio.Play();

            Debug.Log("Victory");

            // The level only advances when the played level is the one stored in the save, so
            // replaying an earlier level does not skip ahead. LevelId can reach LevelsCount plus
            // one, which Update treats as finishing the game.
            if (LevelManager.selectedLevelID == LevelId && LevelId <= LevelsCount)
            {
                LevelId++;
            }

            anim.SetTrigger("Victory");
        }

        endText.text = endString;
        // Saving runs for both outcomes, so score, coins and bombs spent in a lost level are kept
        // too.
        setPlayerData();

		yield return new WaitForSeconds(3);

	}

    public void FlashText(string text, float speed = 1)
    {
        flashText.text = text;
        // The speed is set on the whole Animator and stays until changed, so it also affects the
        // end-screen animations.
        anim.speed = speed;
        anim.SetTrigger("FlashTextStart");

    }


    public void setPlayerData()
    {
        
        PlayerInfo playerInfo = playerHealth.GetComponent<PlayerInfo>(); 
        PlayerData tempPlayerData = playerInfo.GetPlayerData();
        foreach (WeaponData weapon in tempPlayerData.weapons)
        {
            if (weapon.active == true)
            {
                // Ammo is read back by parsing the weapon's ammo label, so the label must hold a
                // plain integer or int.Parse throws.
                weapon.ammo = int.Parse(playerHealth.GetComponentInChildren<WeaponController>().GetWeaponById(weapon.id).AmmonAmountUI.text);
            }
        }


        foreach( GuardData guardData in tempPlayerData.guards.ToArray())
        {
            // A guard counts as lost when its PlayerHealth is at 0 or below.
            int currentGuardHealth = playerHealth.GetComponent<GuardsManager>().GetGuadById(guardData.id).guardGO.GetComponent<PlayerHealth>().currentHealth;
            if (currentGuardHealth <= 0)
            {
                int indexOfRemovingItem = tempPlayerData.guards.FindIndex(item => item != null && item.id == guardData.id);
                // The loop runs over a copy, so marking a dead guard null does not break it; the
                // marked guards are removed after the loop.
                tempPlayerData.guards[indexOfRemovingItem] = null;
            }
        }
        tempPlayerData.guards.RemoveAll(item => item == null);
        if(tempPlayerData.tutorials.page == 1){ tempPlayerData.tutorials.page = 2; }
        tempPlayerData.level = LevelId;
        tempPlayerData.points = ScoreManager.score;
        tempPlayerData.coins = BonusController.coins;
        tempPlayerData.crystals = BonusController.crystals;
        tempPlayerData.mines[0].count  = bombController.fireBombCount;
        tempPlayerData.mines[1].count = bombController.plasmaBombCount;
        playerInfo.SetPlayerData(tempPlayerData);



        // Both lists are static, so they are cleared here to keep their entries out of the next
        // scene.
        PlayerController.playerList.Clear();
        EnemyManager.enemyList.Clear();

    }

    public void BackToMenu()
    {
        // The same clearing as in setPlayerData, but without saving progress.
        PlayerController.playerList.Clear();
        EnemyManager.enemyList.Clear();
        this.GetComponent<MenuController>().LoadScene("StartLevel");
    }



}
