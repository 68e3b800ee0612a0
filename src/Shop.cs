/*
 * Runs the shop and equipment screen. Start loads the localized tutorial texts and the saved
 * player data, shows the balances, and builds tiles for whichever screen LoadingScreen.param
 * names. ShopItem tiles spend coins from the shared playerData and call back into Shop, whose
 * tutorial flags decide which popup comes next and when StartButton is locked. NextButton copies
 * the equip toggles and the health slider into playerData, then loads the level-select scene. Tile
 * purchases only change playerData in memory; it is saved through playerInfo.SetPlayerData in the
 * tutorial handlers and in ShopingDone.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    /*player info*/
    [Header("Player Info")]
    public Sprite playerIcon;

    /// <summary>
    /// playerInfo is both where the saved data comes from and where it is written back.
    /// </summary>
    public PlayerInfo playerInfo;
    /// <summary>
    /// This is the working copy read in Start, which ShopItem tiles read and change directly
    /// through their shop reference.
    /// </summary>
    public PlayerData playerData;

    [Header("Products Info")]
    public ShopWeapon[] shopWeapons;
    public ShopMine[] shopMines;
    /// <summary>
    /// shopGuards[0].coinsPrice is the coin threshold for the guard tutorial step, both in Start
    /// and in AmmoBought.
    /// </summary>
    public ShopGuard[] shopGuards;
    [Header("UI Tamplates")]
    public GameObject ShopItemClosePrefab;
    public Transform ShopItemsContainer;
    /// <summary>
    /// The prefab needs an EquipItem component, which SetShopItems and NextButton look up.
    /// </summary>
    public GameObject EquipItemClosePrefab;
    public Transform EquipItemsContainer;
    [Header("UI Links")]
    public Text coinsText;
    public Text crystalsText;
    public Text scoreText;
    public GameObject EquipWindow;
    public GameObject ShopWindow;
    public GameObject SlideButtons;
    /// <summary>
    /// Locked while a tutorial step waits to be finished, and unlocked again by WeaponBought,
    /// AmmoBought or WeaponGuardSet.
    /// </summary>
    public CanvasGroup StartButton;
    [Header("Parameters")]
    public int maxHP = 200;
    /// <summary>
    /// A mine tile counts as owned only when its count equals this value. A closed tile shows
    /// coinsPrice times this value, and BuyMine fills the count up to it.
    /// </summary>
    public int maxMines = 3;
    public int hpPrice;
    /// <summary>
    /// Set by SetShopItems on the Equipment screen; NextButton reads the equip tiles only when this
    /// is true.
    /// </summary>
    public bool isEquip;
    public int selectedGuard;
    [Header("Sounds")]
    public AudioClip purchaseClip;
    [Header("Popup")]
    public GameObject popupOneBtnPrefab;
    public RectTransform popupParent;
    [TextArea(3, 10)]
    public string BuyWeaponText;
    [TextArea(3, 10)]
    public string BoughtWeaponText;
    [TextArea(3, 10)]
    public string goSetWeaponText;
    [TextArea(3, 10)]
    public string SetWeaponText;
    [TextArea(3, 10)]
    public string HasBeenSetWeaponText;
    [TextArea(3, 10)]
    public string BuyAmmoText;
    [TextArea(3, 10)]
    public string BoughtAmmoText;
    [TextArea(3, 10)]
    public string BuyGuardText;
    [TextArea(3, 10)]
    public string ProccessBuyingGuardText;
    [TextArea(3, 10)]
    public string SetGuardWeaponText;
    [TextArea(3, 10)]
    public string HasBeenSetGaurdWeaponText;

    /*tutorial info*/
    bool isBuyWeaponTutorial;
    /// <summary>
    /// Each flag is raised when its tutorial popup is shown and cleared by its handler, so a
    /// handler acts at most once per raise. isBuyGuardTutorial and isSetGuardWeaponTutorial are
    /// always raised together.
    /// </summary>
    bool isBuyGuardTutorial;
    bool isSetGuardWeaponTutorial;
    bool isBuyAmmoTutorial;



    // Use this for initialization
    public void Start()
    {
		//  the method for add text in Popup
		BuyWeaponText = Local.getInstance ().getText ("Tutorial5");
		BoughtWeaponText =Local.getInstance().getText("Tutorial6");
		goSetWeaponText =Local.getInstance().getText("Tutorial7");
		SetWeaponText =Local.getInstance().getText("Tutorial8");
		HasBeenSetWeaponText = Local.getInstance().getText("Tutorial9");
		BuyAmmoText =Local.getInstance().getText("Tutorial10");
		BoughtAmmoText =Local.getInstance().getText("Tutorial11");
		BuyGuardText =Local.getInstance().getText("Tutorial12");
		ProccessBuyingGuardText = Local.getInstance().getText("Tutorial13");
		SetGuardWeaponText =Local.getInstance().getText("Tutorial14");
		HasBeenSetGaurdWeaponText = Local.getInstance().getText("Tutorial15");

		// playerData must be loaded before SetShopItems runs, because every tile checks ownership
		// against it.
		playerData = playerInfo.GetPlayerData();
        coinsText.text = playerData.coins.ToString();
        crystalsText.text = playerData.crystals.ToString();
        scoreText.text = playerData.points.ToString();

        // Tiles are built before the tutorial checks, so SlideButtons is already active when the
        // ammo step looks for its buttons.
        SetShopItems();

        //*********************************************************************
        if (!playerData.tutorials.buyWeapon
            && playerData.coins >= shopWeapons[0].coinsPrice
            && LoadingScreen.param == "Shop"
        )
        {

            // First tutorial step. It shows only on the Shop screen, when no weapon has been
            // bought yet and the coins cover the first weapon. For example, 150 coins against a
            // price of 100 shows it, and 90 coins does not. Passing false to SetParent lets the
            // popup take popupParent's layout. The OK button only hides the popup, and Start stays
            // locked until WeaponBought.
            GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            popup.transform.SetParent(popupParent, false);
            popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => { popup.GetComponent<PopupOneButtons>().Hide();}
            );
            popup.GetComponent<PopupOneButtons>().Show(
                BuyWeaponText
            );
            StartButton.interactable = false;
            isBuyWeaponTutorial = true;
        }

        /***/
        if (playerData.tutorials.buyWeapon
            && !playerData.tutorials.buyAmmo
            && playerData.tutorials.page == 2
            && LoadingScreen.param == "Equipment"
        )
        {
            // Ammo step. It needs the Equipment screen, a weapon already bought, no ammo bought
            // yet, and tutorials.page equal to 2. Besides Start, it also locks scrolling and the
            // slide buttons until AmmoBought unlocks them.
            GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            popup.transform.SetParent(popupParent, false);
            popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => { popup.GetComponent<PopupOneButtons>().Hide();}
            );
            popup.GetComponent<PopupOneButtons>().Show(
                BuyAmmoText
            );
			Debug.Log ("Need by Ammo");
            StartButton.interactable = false;
            isBuyAmmoTutorial = true;
            //Disable Slide and buttons**************************
            EquipWindow.GetComponent<ScrollRect>().enabled = false;
            // GetComponentsInChildren without includeInactive skips inactive objects, so only the
            // buttons active at this moment are locked.
            foreach (Button b in SlideButtons.GetComponentsInChildren<Button>())
            {
                b.interactable = false;
            }
            //***************************************************

        }

        /***/

        if (playerData.tutorials.buyWeapon
            && playerData.tutorials.buyAmmo
            && !playerData.tutorials.buyGuard
			&& playerData.coins >= shopGuards[0].coinsPrice
			&& LoadingScreen.param == "Equipment"
        )
        {

            // Guard step on the Equipment screen. It needs the weapon and ammo steps done, no
            // guard bought, and coins that cover the first guard. It raises both guard flags, so
            // GuardBought and later WeaponGuardSet each show their follow-up. It cannot overlap
            // the ammo step, since that one needs buyAmmo to be false.
            GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            popup.transform.SetParent(popupParent, false);
            popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => { popup.GetComponent<PopupOneButtons>().Hide();}
            );
            popup.GetComponent<PopupOneButtons>().Show(
                ProccessBuyingGuardText
            );
            StartButton.interactable = false;
            isBuyGuardTutorial = true;
            isSetGuardWeaponTutorial = true;
        }


        


    }
    /// <summary>
    /// tutorials logic
    /// /
    /// </summary>
    public void WeaponBought()
    {
        // Acts only on the purchase made during the weapon tutorial. SetPlayerData here also saves
        // the coin deduction and the new weapon, because BuyWeapon has already applied them to
        // playerData before calling this.
        if (isBuyWeaponTutorial)
        {
            isBuyWeaponTutorial = false;
            StartButton.interactable = true;
            playerData.tutorials.buyWeapon = true;
            playerInfo.SetPlayerData(playerData);
            Debug.Log("Buy weapon:" + playerData.tutorials.buyWeapon);


            GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            popup.transform.SetParent(popupParent, false);
            popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => { popup.GetComponent<PopupOneButtons>().Hide();}
            );
            popup.GetComponent<PopupOneButtons>().Show(
                BoughtWeaponText
            );
        }


        

    }
	/// <summary>
	/// ammo buy logic
	/// </summary>
    public void AmmoBought()
    {
        // Unlocks the scroll and slide buttons and saves the buyAmmo flag. It then chains straight
        // into the guard step if the coins still cover the first guard.
        if (isBuyAmmoTutorial)
        {

            isBuyAmmoTutorial = false;
            StartButton.interactable = true;
            playerData.tutorials.buyAmmo = true;
            //Enable Slide and buttons***************************
            EquipWindow.GetComponent<ScrollRect>().enabled = true;
            foreach (Button b in SlideButtons.GetComponentsInChildren<Button>())
            {
                b.interactable = true;
            }
            //***************************************************
            playerInfo.SetPlayerData(playerData);
            // For example, with a guard price of 300, 350 coins re-locks Start and raises the
            // guard flags, while 250 coins only shows the ammo-done text and leaves Start
            // unlocked.
            if (playerData.coins >= shopGuards[0].coinsPrice)
            {
                GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                popup.transform.SetParent(popupParent, false);
                popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
					() => { popup.GetComponent<PopupOneButtons>().Hide();}
                );
                popup.GetComponent<PopupOneButtons>().Show(
                    BuyGuardText
                );
                StartButton.interactable = false;
                isBuyGuardTutorial = true;
                isSetGuardWeaponTutorial = true;
            }
            else
            {
                GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                popup.transform.SetParent(popupParent, false);
                popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
					() => { popup.GetComponent<PopupOneButtons>().Hide();}
                );
                popup.GetComponent<PopupOneButtons>().Show(
                    BoughtAmmoText
                );

            }

        }

    }

    public void GuardBought()
    {
        // Start is not unlocked here. It stays locked until WeaponGuardSet finishes the last
        // tutorial step.
        if (isBuyGuardTutorial)
        {

            isBuyGuardTutorial = false;
            playerData.tutorials.buyGuard = true;
            playerInfo.SetPlayerData(playerData);

            GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            popup.transform.SetParent(popupParent, false);
            popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => { popup.GetComponent<PopupOneButtons>().Hide();}
            );
            //  The method of add text in careful window
            popup.GetComponent<PopupOneButtons>().Show(
                SetGuardWeaponText
            );
        }

        

    }

    public void WeaponSet()
    {

    }

    public void WeaponGuardSet()
    {
        // Ends the tutorial by unlocking Start. This handler writes no tutorials field and does
        // not save.
        if (isSetGuardWeaponTutorial)
        {
            isSetGuardWeaponTutorial = false;
            StartButton.interactable = true;

            GameObject popup = (GameObject)Instantiate(popupOneBtnPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            popup.transform.SetParent(popupParent, false);
            popup.GetComponent<PopupOneButtons>().okBtn.onClick.AddListener(
				() => { popup.GetComponent<PopupOneButtons>().Hide(); }
            );
            popup.GetComponent<PopupOneButtons>().Show(
                HasBeenSetGaurdWeaponText
            );
        }
    }

    #region CreateShopItems


    public void SetShopItems()
    {
		Debug.Log ("param:" + LoadingScreen.param);
        // The screen is chosen only by LoadingScreen.param. "Equipment" builds guard tiles, "Shop"
        // builds weapon and mine tiles, and any other value builds nothing.
        if (LoadingScreen.param == "Equipment")
        {   //*******************EQUIP GUARDS********************************
            EquipWindow.SetActive(true);
            SlideButtons.SetActive(true);
            isEquip = true;

            //***********************************************
            GameObject item0 = (GameObject)Instantiate(EquipItemClosePrefab);
            // The player's own tile is created first, so it stays first in the container and comes
            // ahead of the guards. localScale is reset because SetParent keeps the world
            // transform, which can change the scale under a scaled canvas.
            item0.transform.SetParent(EquipItemsContainer);
            item0.transform.localScale = new Vector3(1, 1, 1);
            item0.GetComponent<EquipItem>().shop = this;
            item0.GetComponent<EquipItem>().SetPlayerEquipData(playerIcon);
            //**********************************************
            foreach (ShopGuard gun in shopGuards)
            {
                GameObject item = (GameObject)Instantiate(EquipItemClosePrefab);
                item.transform.SetParent(EquipItemsContainer);
                item.transform.localScale = new Vector3(1, 1, 1);
                item.GetComponent<EquipItem>().shop = this;

                // A guard tile opens when the player owns a guard with the same id; otherwise it
                // shows as locked.
                if (playerData.guards.Exists(item2 => item2.id == gun.id))
                {
                    item.GetComponent<EquipItem>().SetGuardEquipDataOpen(gun);
                }
                else
                {
                    item.GetComponent<EquipItem>().SetGuardEquipDataClose(gun);
                }
            }
        }

        if (LoadingScreen.param == "Shop")
        {
            //***************SHOP WEAPONS******
            ShopWindow.SetActive(true);

            // Weapon tiles are created first, and mine tiles are then added to the same container.
            foreach (ShopWeapon weapon in shopWeapons)
            {
                GameObject item = (GameObject)Instantiate(ShopItemClosePrefab);
                item.transform.SetParent(ShopItemsContainer);
                item.transform.localScale = new Vector3(1, 1, 1);
                item.GetComponent<ShopItem>().shop = this;

                if (playerData.weapons.Exists(item2 => item2.id == weapon.id))
                {
                    item.GetComponent<ShopItem>().SetWeaponItemDataOpen(weapon);
                }
                else
                {
                    item.GetComponent<ShopItem>().SetWeaponItemDataClose(weapon);
                }
            }

            //***************SHOP MINES*********
            foreach (ShopMine mine in shopMines)
            {
                GameObject item = (GameObject)Instantiate(ShopItemClosePrefab);
                item.transform.SetParent(ShopItemsContainer);
                item.transform.localScale = new Vector3(1, 1, 1);
                item.GetComponent<ShopItem>().shop = this;
                // A mine tile is open only when its count exactly equals maxMines. With maxMines 3
                // and a count of 2, the tile is closed and shows the full 3×price label.
                if (playerData.mines[mine.id].count == maxMines)
                {
                    item.GetComponent<ShopItem>().SetMineItemDataOpen(mine);
                }
                else
                {
                    item.GetComponent<ShopItem>().SetMineItemDataClose(mine);
                }
            }
        }

    }
    #endregion
    //******* BUTTONS *******************************************


    public void BackButton()
    {
    }

    public void NextButton()
    {   //************SET WEAPONS OF PLAYER AND GUARDS***************
        // Equip choices are copied only when the Equipment screen was built; on the Shop screen
        // this only loads the next scene.
        if (isEquip)
        {
            EquipItem[] items = EquipItemsContainer.GetComponentsInChildren<EquipItem>();
            foreach (EquipItem item in items)
            {
                if (item.isPlayer)
                {
                    // The player's hp is taken straight from the health slider on the player tile.
                    playerData.hp = item.healthProgress.value;
                    EquipWeapon[] itemChilds = item.equipWeaponsContainer.GetComponentsInChildren<EquipWeapon>();
                    
					foreach (EquipWeapon itemChild in itemChilds)
                    {                        
                        // Each weapon row matches a playerData weapon by weaponID. A row toggled
                        // on marks that weapon active, and a row toggled off marks it inactive.
                        if (itemChild.GetComponentInChildren<Toggle>().isOn)
                        {
                            int index = playerData.weapons.FindIndex((x => x.id == itemChild.weaponID));
                            playerData.weapons[index].active = true;
                        }
                        else
                        {
                            playerData.weapons.Find(x => x.id == itemChild.weaponID).active = false;
                        }

                    }

                }
                if (item.isGuard && item.isBought)
                {
                    EquipWeapon[] itemChilds = item.equipWeaponsContainer.GetComponentsInChildren<EquipWeapon>();
                    // Guard tiles are used only if the guard is bought, and the guard is found in
                    // playerData by guardID.
                    int indexg = playerData.guards.FindIndex((x => x.id == item.guardID));
                    foreach (EquipWeapon itemChild in itemChilds)
                    {
                        // A guard has a single weapons slot, created when it is null. Each
                        // toggled-on row copies that weapon's id and ammo into the slot, so if
                        // several rows are on, the last one in child order is what stays.
                        if (itemChild.GetComponentInChildren<Toggle>().isOn)
                        {
                            WeaponData weapon = playerData.weapons.Find(x => x.id == itemChild.weaponID);

							if (playerData.guards [indexg].weapons == null) {
									playerData.guards [indexg].weapons = new WeaponData ();
							} 
							playerData.guards [indexg].weapons.id = weapon.id;
							playerData.guards [indexg].weapons.ammo = weapon.ammo;
                            playerData.guards[indexg].weapons.active = true;
                        }
                        
                    }
                }
            }
        }

        // Loads StartLevel; this method itself does not call SetPlayerData.
        GetComponent<MenuController>().LoadScene("StartLevel");
    }

    #region Buyng
    //******* 	BUYNG  ***********************
    public void ShopingDone()
    {
        // Saves the current playerData, including coins and items changed by ShopItem purchases.
        playerInfo.SetPlayerData(playerData);
    }
    #endregion
}

#region ShopItemDataClasses
/// <summary>
/// Catalog entries edited in the Inspector. id is matched against WeaponData.id in the player's
/// data, and ammo is the amount given on purchase.
/// </summary>
[System.Serializable]
public class ShopWeapon
{
    public int id;
    public string name;
    public Sprite icon;
    public int coinsPrice;
    public int ammo;
    public float ammoPrice;
}
/// <summary>
/// id is matched against the ids in playerData.guards to decide whether a guard tile opens.
/// </summary>
[System.Serializable]
public class ShopGuard
{
    public int id;
    public string name;
    public Sprite icon;
    public int coinsPrice;
}
/// <summary>
/// id is used directly as an index into playerData.mines.
/// </summary>
[System.Serializable]
public class ShopMine
{
    public int id;
    public string name;
    public Sprite icon;
    public int coinsPrice;
}
#endregion
#region shop client items
//******************************************************************
public class ShopItem : MonoBehaviour
{

    public Text itemPrice;
    public Image itemPicture;
    public Image itemFrame;
    /// <summary>
    /// The price badge, which is hidden once the item is owned or bought.
    /// </summary>
    public Image coinsPrice;
    /// <summary>
    /// The frame sprite that replaces the tile's frame once the item is owned.
    /// </summary>
    public Sprite shopItemFrame;
    /// <summary>
    /// Set by SetWeaponItemDataOpen, SetMineItemDataOpen and BuyWeapon; OnClickItem buys nothing
    /// while it is true.
    /// </summary>
    bool isBought;

    public bool isPlayer;
    public bool isGuard;
    public bool isWeapon;
    public bool isMine;
    public Shop shop;
    /// <summary>
    /// Set only by the Close setters, since those are the only tiles that can still be bought.
    /// </summary>
    ShopWeapon shopWeapon;
    ShopMine shopMine;
    ShopGuard shopGuard;

    public void SetPlayerItemData(Sprite picture)
    {
        itemPicture.sprite = picture;
        coinsPrice.gameObject.SetActive(false);
        itemFrame.sprite = shopItemFrame;
        isPlayer = true;
    }


    /// <summary>
    /// Disabling the Button keeps clicks from reaching OnClickItem on an owned weapon.
    /// </summary>
    public void SetWeaponItemDataOpen(ShopWeapon weapon)
    {

        itemPicture.sprite = weapon.icon;
        coinsPrice.gameObject.SetActive(false);
        itemFrame.sprite = shopItemFrame;
        GetComponent<Button>().enabled = false;
        isWeapon = true;
        isBought = true;
    }
    public void SetWeaponItemDataClose(ShopWeapon weapon)
    {
        itemPrice.text = weapon.coinsPrice.ToString();
        itemPicture.sprite = weapon.icon;
        shopWeapon = weapon;
        isWeapon = true;
    }
    public void SetMineItemDataOpen(ShopMine mine)
    {

        itemPicture.sprite = mine.icon;
        //Hide coins&cost when unlocked mine
        coinsPrice.gameObject.SetActive(false);
        itemFrame.sprite = shopItemFrame;
        GetComponent<Button>().enabled = false;
        isMine = true;
        isBought = true;
    }
    public void SetMineItemDataClose(ShopMine mine)
    {
        // The label shows the full refill price. For example, a price of 50 with maxMines 3 shows
        // 150, while BuyMine charges only for the missing mines.
        itemPrice.text = (mine.coinsPrice * shop.maxMines).ToString();
        itemPicture.sprite = mine.icon;
        shopMine = mine;
        isMine = true;
    }

    public void OnClickItem()
    {

        // An owned tile, opened as owned or bought during this visit, sells nothing.
        if (isWeapon && !isBought)
        {
            BuyWeapon(shopWeapon);

        }
        if (isMine && !isBought)
        {
            BuyMine(shopMine);

        }
    }
    /// <summary>
    /// When the coins do not cover the price, nothing happens and no message is shown.
    /// </summary>
    public void BuyWeapon(ShopWeapon weaponItem)
    {

        if (shop.playerData.coins >= weaponItem.coinsPrice)
        {

            shop.GetComponent<AudioSource>().PlayOneShot(shop.purchaseClip);
            itemFrame.sprite = shopItemFrame;
            coinsPrice.gameObject.SetActive(false);
            // Deducts the price and refreshes the shared coin label right away.
            shop.playerData.coins -= weaponItem.coinsPrice;
            shop.coinsText.text = shop.playerData.coins.ToString();
            WeaponData weapon = new WeaponData();
            weapon.id = weaponItem.id;
            weapon.ammo = weaponItem.ammo;
            weapon.active = true;

            // The new weapon starts active, with the catalog's ammo amount.
            shop.playerData.weapons.Add(weapon);
            isBought = true;

            // Lets Shop move the tutorial forward and save, if the weapon tutorial is running.
            shop.WeaponBought();
        }
    }
    public void BuyMine(ShopMine mineItem)
    {

        // Cost is the price times the missing mines. For example, price 50, maxMines 3 and count 1
        // gives 50×2 = 100.
        int mineCost = (mineItem.coinsPrice) * (shop.maxMines - shop.playerData.mines[mineItem.id].count);

        if (shop.playerData.coins >= mineCost)
        {
            shop.GetComponent<AudioSource>().PlayOneShot(shop.purchaseClip);
            itemFrame.sprite = shopItemFrame;
            coinsPrice.gameObject.SetActive(false);
            shop.playerData.coins -= mineCost;
            shop.coinsText.text = shop.playerData.coins.ToString();
            // Fills the count to maxMines. This method makes no Shop callback and does not save.
            shop.playerData.mines[mineItem.id].count = shop.maxMines;
        }
    }
}
//******************************************************************
#endregion
