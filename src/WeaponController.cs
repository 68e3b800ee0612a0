/*
 * Start reads the save once, through this object's PlayerInfo, and then handles each entry: it
 * shows or hides the weapon and its button together, and copies the saved ammo into the entry, the
 * label and the shooter.
 */
using UnityEngine;

/// <summary>Shows the weapons that the save holds as active, with their saved ammo, and hides the rest.</summary>
public class WeaponController : MonoBehaviour
{
    public Weapons[] weapons;

    void Start ()
    {
        PlayerData playerData = GetComponent<PlayerInfo>().GetPlayerData();
        foreach (Weapons w in weapons)
        {
            WeaponData data = playerData.weapons.Find(x => x.id == w.id);
            // A weapon that is saved but inactive is hidden, just like one missing from the save.
            bool active = data != null && data.active;
            w.WeaponPrefab.SetActive(active);
            w.weaponButton.SetActive(active);
            if (active)
            {
                w.Ammo = data.ammo;
                w.AmmonAmountUI.text = data.ammo.ToString();
                w.WeaponPrefab.GetComponent<PlayerShooting>().CurAmmoCount = data.ammo;
            }
        }
    }

    public Weapons GetWeaponById (int id)
    {
        return System.Array.Find(weapons, w => w.id == id);
    }
}
