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
        foreach (string b in new[] { "Fire1" }) Input.SetButton(b, false);
        Host.Start(scene);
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
