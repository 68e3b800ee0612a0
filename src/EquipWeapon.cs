using UnityEngine;
using UnityEngine.UI;

/// <summary>A weapon row under an EquipItem: picture, toggle, ammo and (player only) an ammo refill.</summary>
public class EquipWeapon : MonoBehaviour
{
    public int weaponID;
    public Image weaponPicture;
    public Toggle toggle;
    public Text ammoText;
    public GameObject buyAmmoButton;
    EquipItem item;
    WeaponData weapon;
    ShopWeapon shopWeapon;

    public void SetData (EquipItem item, WeaponData weapon, bool isOn)
    {
        this.item = item;
        this.weapon = weapon;
        weaponID = weapon.id;
        shopWeapon = System.Array.Find(item.shop.shopWeapons, w => w.id == weapon.id);
        weaponPicture.sprite = shopWeapon.icon;
        ammoText.text = weapon.ammo.ToString();
        buyAmmoButton.SetActive(item.isPlayer);
        // Set before listening, so the initial state does not count as a choice.
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener(OnToggle);
    }

    void OnToggle (bool isOn)
    {
        if (!isOn) return;
        if (item.isPlayer) item.shop.WeaponSet();
        else item.shop.WeaponGuardSet();
    }

    /// <summary>Refills to ShopWeapon.ammo for the missing rounds times ammoPrice.</summary>
    public void BuyAmmo ()
    {
        Shop shop = item.shop;
        int cost = (int)((shopWeapon.ammo - weapon.ammo) * shopWeapon.ammoPrice);
        if (shop.playerData.coins >= cost)
        {
            shop.playerData.coins -= cost;
            weapon.ammo = shopWeapon.ammo;
            ammoText.text = weapon.ammo.ToString();
            shop.coinsText.text = shop.playerData.coins.ToString();
            shop.AmmoBought();
        }
    }
}
