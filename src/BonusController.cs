/*
 * At Start, copies the saved coins and crystals into static fields here, and the saved points into
 * ScoreManager's static score.
 */
using UnityEngine;

public class BonusController : MonoBehaviour
{
    public static int coins;
    public static int crystals;

    void Start ()
    {
        PlayerData playerData = GetComponent<PlayerInfo>().GetPlayerData();
        coins = playerData.coins;
        crystals = playerData.crystals;
        ScoreManager.score = playerData.points;
    }
}
