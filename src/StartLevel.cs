/*
 * Runs the level-select screen. Start loads the saved data, shows the balances, unlocks level
 * toggles up to the player's level, and may show one tutorial popup that sends the player to the
 * Shop or Equipment screen. StartGame records the selected level, stops the start while any guard
 * has no weapon, and otherwise reads the levels resource to choose between the boss scene and the
 * normal level scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartLevel : MonoBehaviour
{
    /*temp arr levels*/
    public ToggleGroup levelsGrop;
    public Text coins;
    public Text crystals;
    public Text score;
    public int minWeaponCost;
    public int minGuardCost;
    bool isAttention;
    
    PlayerData playerData;

    /*tutorial info*/
    public GameObject popupOneBtnPrefab;
    public RectTransform popupParent;
    [TextArea(3, 10)]
    public string AttentionWeaponsText;
    [TextArea(3, 10)]
    public string BuyWeaponText;
    [TextArea(3, 10)]
    public string BuyAmmoText;
    [TextArea(3, 10)]
    public string BuyGuardText;

    Toggle[] levelToggles;

    // Use this for initialization
    public void Start()
    {
		//  SETTING THE ATTENTION TEXTES & TUTORIAL TEXTS***************************************
		//  the method for add texts in Popup Window
		AttentionWeaponsText = Local.getInstance().getText("Tutorial2");
		BuyWeaponText =Local.getInstance().getText("Tutorial1");
		BuyAmmoText =Local.getInstance().getText("Tutorial3");
		BuyGuardText =Local.getInstance().getText("Tutorial4");

		//  *******************************************************************************
		playerData = GetComponent<PlayerInfo>().GetPlayerData();
        Debug.Log("playerData.level:" + playerData.level);
		// playerData.level is counted from 1, while toggle indices start at 0.
		int sceneLevel = playerData.level;
        coins.text = playerData.coins.ToString();
        crystals.text = playerData.crystals.ToString();
        score.text = playerData.points.ToString();

        levelToggles = levelsGrop.GetComponentsInChildren<Toggle>();

        // For example, at level 3, toggles 0 to 2 become clickable, toggles 0 and 1 get done
        // marks, and toggle 2 is selected; toggle 2 also gets a done mark when isGameDone is set.
        for (int i = 0; i < levelToggles.Length; i++)
        {
            if (i < sceneLevel)
            {
                levelToggles[i].interactable = true;
            }
            
            if (i < sceneLevel - 1)
            {
                levelToggles[i].GetComponent<LevelNumber>().DoneMark.gameObject.SetActive(true);
            }

            if (i == sceneLevel - 1)
            {
                levelToggles[i].isOn = true;
                // For clear game scene if the last played scene was the last scene.
                if (playerData.isGameDone)
                {

                    levelToggles[i].GetComponent<LevelNumber>().DoneMark.gameObject.SetActive(true);
                }
            }
        }

		//			  Tutorial next level, goto shop, and buy weapon
		if (!playerData.tutorials.buyWeapon 
			&& !playerData.tutorials.buyGuard 
			&& playerData.coins >= minWeaponCost) {


			// First tutorial prompt: neither a weapon nor a guard has been bought, and the coins
			// reach minWeaponCost. OK opens the Shop screen.
			GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			popup.transform.SetParent(popupParent, false);
			popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => GetComponent<MenuController>().LoadShopScene("Shop")
			);
			popup.GetComponent<PopupOneButtons>().Show(
				BuyWeaponText
			);
		}

		if (playerData.tutorials.buyWeapon 
			&& playerData.tutorials.buyAmmo
			&& !playerData.tutorials.buyGuard 
			&& playerData.coins >= minGuardCost) {
			

			// Guard prompt after the weapon and ammo steps, when the coins reach minGuardCost. OK
			// opens the Equipment screen.
			GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			popup.transform.SetParent(popupParent, false);
			popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => GetComponent<MenuController>().LoadShopScene("Equipment")
			);
			popup.GetComponent<PopupOneButtons>().Show(
				BuyGuardText
			);
		}


		if (playerData.tutorials.buyWeapon 
			&& !playerData.tutorials.buyAmmo
			&& playerData.tutorials.page == 2) {

			// Ammo prompt. Unlike the others, it checks no coins, only tutorials.page equal to 2.
			// The buyAmmo checks keep it from showing together with the guard prompt.
			GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			popup.transform.SetParent(popupParent, false);
			popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => GetComponent<MenuController>().LoadShopScene("Equipment")
			);
			popup.GetComponent<PopupOneButtons>().Show(
				BuyAmmoText
			);
		}
    }

    public void StartGame()
    {
        // The last toggle that is on sets the level. If none is on, selectedLevelID keeps its
        // previous value.
        foreach (Toggle obj in levelToggles)
        {
            if (obj.isOn)
            {
                LevelManager.selectedLevelID = obj.GetComponent<LevelNumber>().id;
            }
        }
		//  ATTENTION TO SELECT YOUR WEAPONS BEFORE START OF GAME-FIRST LEVEL
        foreach (GuardData guard in playerData.guards)
        {
			// The first guard found without a weapon shows the popup, which sends the player to
			// the Equipment screen, and stops the loop so only one popup appears.
			if (guard.weapons == null) {
				Debug.Log ("Attention!");
				GameObject popup = (GameObject)Instantiate (popupOneBtnPrefab, new Vector3 (0, 0, 0), Quaternion.identity);
				popup.transform.SetParent (popupParent, false);
				popup.GetComponent<PopupOneButtons> ().okBtn.onClick.AddListener (
						() => GetComponent<MenuController> ().LoadShopScene ("Equipment")
				);
				popup.GetComponent<PopupOneButtons> ().Show (
						AttentionWeaponsText
				);
				isAttention = true;
				break;
			}

        }

        // The level scene loads only if no guard was found without a weapon.
        if (!isAttention)
        {
            SelectLevelScene(LevelManager.selectedLevelID);
        }
    }

    public void SelectLevelScene(int levelId)
    {
        string str = string.Empty;
        string[] levelLines;
        TextAsset data = Resources.Load("levels") as TextAsset;
        string levels = data.text;
        levelLines = levels.Split('\n');

        for (int i = 1; i < levelLines.Length; i++)
        {
            if (levelLines[i] != string.Empty)
            {

                // int.Parse runs on every non-empty line after the header, so each of those lines
                // must start with a number.
                if ((int.Parse(levelLines[i].Split(',')[0])) == levelId)
                {

                    str = levelLines[i];
                }
            }

        }
        string[] levelArr = str.Split(',');
        bool isBossLevel = bool.Parse(levelArr[13]);
        if (isBossLevel)
        {
            GetComponent<MenuController>().LoadScene("BossMapScene");
        }
        else
        {
            GetComponent<MenuController>().LoadScene("Level01");
        }

    }
}
#region holdWeapons
[System.Serializable]
public class Weapons
{
    public int id;
    public GameObject WeaponPrefab;
    public int Ammo;
    public Text AmmonAmountUI;
    public GameObject weaponButton;
}
#endregion
