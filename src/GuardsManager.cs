/*
 * Start reads the save once, through the PlayerInfo on this same object, and compares each entry's
 * id with the saved guard ids.
 */
using UnityEngine;

/// <summary>Shows the guards that the save holds and hides the rest.</summary>
public class GuardsManager : MonoBehaviour
{
    public Guards[] guards;

    void Start ()
    {
        PlayerData playerData = GetComponent<PlayerInfo>().GetPlayerData();
        foreach (Guards g in guards)
        {
            g.guardGO.SetActive(playerData.guards.Exists(x => x.id == g.id));
        }
    }

    public Guards GetGuadById (int id)
    {
        // Null when no entry has that id; the first match wins when ids repeat.
        return System.Array.Find(guards, g => g.id == id);
    }
}

[System.Serializable]
public class Guards
{
    public int id;
    public GameObject guardGO;
}
