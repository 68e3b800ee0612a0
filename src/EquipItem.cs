/*
 * Sets up one equipment tile, which works in one of three modes: the player, a hired guard
 * ("open") or a guard not yet hired ("closed"). Each Set method reads shop.playerData, so shop
 * must be assigned first. OnClickBuy spends coins for the mode in use. Hiring a guard adds a
 * GuardData, then re-runs the open setup on the same tile and notifies the shop. The player and
 * open modes end in AddWeapons, which builds one EquipWeapon row per owned weapon.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A tile of the equipment screen: the player or a guard, with one EquipWeapon row per owned weapon.</summary>
public class EquipItem : MonoBehaviour
{
    public Shop shop;
    public bool isPlayer;
    public bool isGuard;
    public bool isBought;
    public int guardID;
    public Image itemPicture;
    public Text itemPrice;
    public Slider healthProgress;
    public GameObject buyButton;
    public Transform equipWeaponsContainer;
    public GameObject equipWeaponPrefab;
    ShopGuard shopGuard;

    public void SetPlayerEquipData (Sprite picture)
    {
        isPlayer = true;
        itemPicture.sprite = picture;
        SetHealth(shop.playerData.hp);
        itemPrice.text = shop.hpPrice.ToString();
        // Player rows follow weapon.active because isPlayer is already true, so this -1 is never
        // compared.
        AddWeapons(-1);
    }

    public void SetGuardEquipDataOpen (ShopGuard guard)
    {
        isGuard = true;
        isBought = true;
        guardID = guard.id;
        itemPicture.sprite = guard.icon;
        // The guard must already be in playerData.guards; OnClickBuy adds it before calling here.
        GuardData data = shop.playerData.guards.Find(x => x.id == guard.id);
        SetHealth(data.hp);
        buyButton.SetActive(false);
        // A guard without weapons passes -1, which only a weapon with id -1 would match.
        AddWeapons(data.weapons == null ? -1 : data.weapons.id);
    }

    public void SetGuardEquipDataClose (ShopGuard guard)
    {
        isGuard = true;
        guardID = guard.id;
        shopGuard = guard;
        itemPicture.sprite = guard.icon;
        itemPrice.text = guard.coinsPrice.ToString();
        healthProgress.gameObject.SetActive(false);
    }

    /// <summary>Player tile: refills health for shop.hpPrice. Closed guard tile: hires the guard.</summary>
    public void OnClickBuy ()
    {
        PlayerData data = shop.playerData;
        if (isPlayer && data.coins >= shop.hpPrice)
        {
            data.coins -= shop.hpPrice;
            data.hp = shop.maxHP;
            // A refill always costs hpPrice and always restores full maxHP, however much health
            // was missing.
            healthProgress.value = shop.maxHP;
        }
        else if (isGuard && !isBought && data.coins >= shopGuard.coinsPrice)
        {
            data.coins -= shopGuard.coinsPrice;
            GuardData guard = new GuardData();
            guard.id = guardID;
            guard.hp = shop.maxHP;
            data.guards.Add(guard);
            SetGuardEquipDataOpen(shopGuard);
            shop.GuardBought();
        }
        // This runs even when nothing was bought, so every click refreshes the coin label.
        shop.coinsText.text = data.coins.ToString();
    }

    void SetHealth (float hp)
    {
        healthProgress.gameObject.SetActive(true);
        healthProgress.maxValue = shop.maxHP;
        healthProgress.value = hp;
    }

    /// <summary>A row per owned weapon: on where active (player) or for the guard's weapon.</summary>
    void AddWeapons (int guardWeaponID)
    {
        foreach (WeaponData weapon in shop.playerData.weapons)
        {
            GameObject row = Instantiate(equipWeaponPrefab) as GameObject;
            // Passing false keeps the prefab's local layout under the container rather than its
            // world position.
            row.transform.SetParent(equipWeaponsContainer, false);
            row.GetComponent<EquipWeapon>().SetData(this, weapon, isPlayer ? weapon.active : weapon.id == guardWeaponID);
        }
    }
}
