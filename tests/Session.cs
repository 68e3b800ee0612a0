using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the host, as a player starts the game: a fresh save folder and the game's
/// static state as a new process has it.</summary>
public class Session
{
    static Dictionary<FieldInfo, object> start;
    public readonly string Save = Directory.CreateTempSubdirectory("save").FullName;

    public Session(string scene = "Menu")
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Save);
        if (start == null)
        {
            start = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(PlayerInfo).Assembly.GetTypes())
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) start[f] = f.GetValue(null);
            }
        }
        foreach (KeyValuePair<FieldInfo, object> p in start)
            p.Key.SetValue(null, p.Value == null || p.Value is string || p.Value.GetType().IsValueType ? p.Value : Activator.CreateInstance(p.Value.GetType()));
        Input.SetButton("Fire1", false);
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 0f);
        Input.mousePosition = Vector3.zero;
        Host.Start(scene);
    }

    /// <summary>A session restarted at SCENE with a new game's save, changed and written by the game's PlayerInfo.</summary>
    public static Session With(string scene, Action<PlayerData> change)
    {
        var s = new Session();
        var info = new PlayerInfo();
        info.CreatePlayerData();
        PlayerData d = info.GetPlayerData();
        change(d);
        info.SetPlayerData(d);
        Host.Start(scene);
        return s;
    }

    /// <summary>That level played from the level select screen, with the Rifle's 30 rounds and the shop tutorials done.</summary>
    public static Session Play(int level, Action<PlayerData> change = null)
    {
        Session s = With("StartLevel", d =>
        {
            d.level = level;
            d.tutorials.buyWeapon = d.tutorials.buyGuard = true;
            d.weapons.Add(new WeaponData { id = 0, active = true, ammo = 30 });
            change?.Invoke(d);
        });
        s.Do("click Level" + level + "\nclick Play");
        return s;
    }

    /// <summary>Runs the commands, one a line; returns what they print.</summary>
    public string Do(string commands)
    {
        var sb = new StringBuilder();
        foreach (string line in commands.Split('\n')) sb.Append(Host.Command(line));
        return sb.ToString();
    }

    public string Show() { return Host.Command("show"); }

    public static GameObject Find(string name) { return Engine.Hierarchy().Find(go => go.name == name && go.activeInHierarchy); }

    public static T Find<T>(string name) { return Find(name).GetComponent<T>(); }

    public PlayerData Saved() { return new PlayerInfo().GetPlayerData(); }

    /// <summary>A new game, the Rifle bought in the shop, back at the level select screen.</summary>
    public void NewGameWithRifle()
    {
        Do("click NewGame\nclick OK\nwait 0.5\nclick Shop\nclick OK\nwait 0.5\nclick ShopItem(Clone)\nclick OK\nwait 0.5\nclick Start");
    }
}
