/*
 * Save data kept as XML in playerInfo.dat under persistentDataPath. The serializable classes form
 * the tree that XmlSerializer writes: PlayerData holds counters plus lists of mines, weapons,
 * guards and cards. CreatePlayerData builds a fresh default save and writes it through
 * SetPlayerData. GetPlayerData returns null when the file is missing or its XML cannot be read,
 * and callers treat null as having no save.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerData
{
	public int level;
	public int points;
	public int crystals;
	public int coins;
	public float hp;
	public float maxHP;
	public bool isCanBuyGuard;
	public bool isGameDone;
	public List<MinesData> mines;
	public List<WeaponData> weapons;
	public List<GuardData> guards;
	public TutorialData tutorials;
	public List<CardData> cards;
}
[System.Serializable]
public class GuardData
{
	public int id;
	public float hp;
	public WeaponData weapons;
}
[System.Serializable]
public class WeaponData
{
	public int id;
	public bool active;
	public int ammo;
}
[System.Serializable]
public class MinesData
{
	public int id;
	public int count;
}
[System.Serializable]
public class TutorialData
{
	public bool buyGuard;
	public bool buyWeapon;
	public bool setWeapon;
	public bool buyAmmo;
	public int page;
}
[System.Serializable]
public class CardData
{
	public int id;
	public bool open;
}

public class PlayerInfo : MonoBehaviour
{
	public void CreatePlayerData()
	{	
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
		{
			File.Delete(Application.persistentDataPath + "/playerInfo.dat");
		}
			// Defaults for a new game: level 1, 10 coins, and 200 of 200 hp, with empty weapon,
			// guard and card lists.
			PlayerData playerData = new PlayerData();
			playerData.level = 1;
			playerData.points = 0;
			playerData.coins = 10;
			playerData.crystals = 0;
			playerData.hp = 200;
			playerData.maxHP = 200;
			playerData.weapons = new List<WeaponData>();
			playerData.guards = new List<GuardData>();
			playerData.mines = new List<MinesData>();
			playerData.cards = new List<CardData>();
			playerData.isGameDone = false;
		playerData.tutorials = new TutorialData();
		playerData.tutorials.buyAmmo = false;
		playerData.tutorials.buyGuard = false;
		playerData.tutorials.buyWeapon = false;
		playerData.tutorials.setWeapon = false;
		playerData.tutorials.page = 1;
			MinesData mines1 = new MinesData();
			mines1.id = 0;
			mines1.count = 0;

			playerData.mines.Add(mines1);

			MinesData mines2 = new MinesData();
			mines2.id = 0;
			mines2.count = 0;

			playerData.mines.Add(mines2);


			SetPlayerData(playerData);
	}
	public void SetPlayerData(PlayerData data)
	{
		Debug.Log(Application.persistentDataPath);

		XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
		// FileMode.Create makes the file or truncates an existing one, so the new XML fully
		// replaces the previous save.
		FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Create);
		
		serializer.Serialize(file, data);

		file.Close();
	}
	public PlayerData GetPlayerData()
	{
		PlayerData data = null;
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
		{
			XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
			FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
			try
			{
				// XmlSerializer reports malformed or mismatched XML as InvalidOperationException.
				// Catching it makes a corrupt save read as null, the same as a missing file.
				data = (PlayerData)serializer.Deserialize(file);
			}
			catch (System.InvalidOperationException)
			{
				data = null;
			}
			file.Close();
		}

		return data;
	}
	public bool isSaveExist()
	{
		// Checks only that the file exists, so this can be true for a file that GetPlayerData
		// cannot parse.
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
			return true;

		return false;
		
	}
}
