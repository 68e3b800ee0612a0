/*
 * Drives the Menu and StartLevel scenes through Session, which clicks, waits, lists, renders
 * scenes as text and reads back the save. A plain Session shows Continue disabled and starts a new
 * game without asking. Session.With seeds a save edited by the given action, so the tests cover
 * both first runs and returning players.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Advances 0.6 seconds before rendering, which gives the popups these tests expect time to
    /// appear.
    /// </summary>
    static string Popup(Session s) { s.Do("wait 0.6"); return s.Show(); }

    [Fact]
    public void NewGameWritesTheSaveAndAsksBeforeReplacingIt()
    {
        var s = new Session("Menu");
        Assert.Contains("Continue: button (not interactable)", s.Show());
        s.Do("click Exit");
        // Exit only sets the engine's quit flag and Menu stays loaded, so the same session can
        // click NewGame next.
        Assert.True(Engine.quit);
        s.Do("click NewGame");
        Assert.StartsWith("StartLevel", s.Show());
        Assert.Equal("StartLevel", LoadingScreen.SceneName);
        PlayerData d = s.Saved();
        // A new game starts at level 1 with 10 coins, 200 of 200 health and two mine entries.
        Assert.Equal((1, 10, 200f, 200f, 2), (d.level, d.coins, d.hp, d.maxHP, d.mines.Count));

        s = Session.With("Menu", p => p.coins = 77);
        Assert.Contains("Continue: button\n", s.Show());
        s.Do("click NewGame");
        // With a save present, NewGame asks before overwriting instead of going straight to
        // StartLevel.
        Assert.Contains("Content: \"Start a new game? Your current progress will be lost.\"\n", Popup(s));
        s.Do("click No\nwait 0.4");
        // After No and 0.4 seconds the popup object is gone, and the save still holds 77 coins.
        Assert.Equal("", s.Do("list PopupTwoButtons"));
        Assert.Equal(77, s.Saved().coins);
        s.Do("click NewGame\nclick Yes");
        Assert.StartsWith("StartLevel", s.Show());
        // Yes replaces the save with the new-game defaults, so coins drop from 77 back to 10.
        Assert.Equal(10, s.Saved().coins);
        Host.Start("Menu");
        s.Do("click Continue");
        Assert.StartsWith("StartLevel", s.Show());
    }

    [Fact]
    public void MenuButtonsShowTheTableTextsAndGenerateKeysWritesThem()
    {
        var s = new Session("Menu");
        string shown = s.Show();
        foreach (string t in new[] { "NewGameText: \"New Game\"", "ContinueText: \"Continue\"", "ExitText: \"Exit\"" }) Assert.Contains(t, shown);
        // generateKeys writes each localized element as key=text into keys.txt in the session's
        // save folder.
        Session.Find<LocalizationUI>("Menu").generateKeys();
        string[] keys = File.ReadAllLines(Path.Combine(s.Save, "keys.txt"));
        foreach (string k in new[] { "NewGame=New Game", "Continue=Continue", "Exit=Exit" }) Assert.Contains(k, keys);
    }

    [Fact]
    public void LevelSelectShowsTheSaveAndTheTutorialPopups()
    {
        var s = Session.With("StartLevel", p => { p.level = 3; p.coins = 2; p.crystals = 5; p.points = 120; });
        string shown = s.Show();
        // A level-3 save marks levels 1 and 2 done, selects level 3 and locks level 4, with no
        // popup shown.
        foreach (string t in new[] { "Coins: \"2\"", "Crystals: \"5\"", "Score: \"120\"", "Level1: toggle off\n", "Done1: image done",
            "Level2: toggle off\n", "Done2: image done", "Level3: toggle on\n", "Level4: toggle off (not interactable)" }) Assert.Contains(t, shown);
        Assert.DoesNotContain("Done3", shown);
        Assert.DoesNotContain("Content", shown);

        s = new Session("Menu");
        s.Do("click NewGame");
        Assert.Contains("Content: \"You have enough coins for a weapon. Go to the Shop and buy one!\"\n", Popup(s));
        s.Do("click OK");
        Assert.Contains("ShopWindow", s.Do("list ShopWindow"));

        // Finished steps move the tutorial on: a bought weapon with page 2 asks for ammo, and
        // weapon plus ammo asks for a guard.
        s = Session.With("StartLevel", p => { p.tutorials.buyWeapon = true; p.tutorials.page = 2; });
        Assert.Contains("Content: \"Your weapon needs ammo. Go to Equipment and buy some.\"\n", Popup(s));
        s.Do("click OK");
        Assert.Contains("EquipWindow", s.Do("list EquipWindow"));

        s = Session.With("StartLevel", p => { p.tutorials.buyWeapon = p.tutorials.buyAmmo = true; });
        Assert.Contains("Content: \"You have enough coins to hire a guard. Go to Equipment and hire one!\"\n", Popup(s));
        s.Do("click OK");
        Assert.Contains("EquipWindow", s.Do("list EquipWindow"));
    }

    [Fact]
    public void PlayLoadsTheSelectedLevelsSceneOrWarnsAboutAnUnarmedGuard()
    {
        // Level 6 with the weapon and guard tutorials marked done, where Level1 plays Level01 and
        // Level6 plays BossMapScene.
        Action<PlayerData> armed = p => { p.level = 6; p.tutorials.buyWeapon = p.tutorials.buyGuard = true; };
        var s = Session.With("StartLevel", armed);
        s.Do("click Level1\nclick Play");
        Assert.StartsWith("Level01", s.Show());
        s = Session.With("StartLevel", armed);
        s.Do("click Level6\nclick Play");
        Assert.StartsWith("BossMapScene", s.Show());

        // A guard without a weapon makes Play warn and open equipment instead of loading a level.
        s = Session.With("StartLevel", p => { armed(p); p.guards.Add(new GuardData { id = 0, hp = 200 }); });
        s.Do("click Play");
        Assert.Contains("Content: \"One of your guards has no weapon. Go to Equipment and give it one.\"\n", Popup(s));
        s.Do("click OK");
        Assert.Contains("EquipWindow", s.Do("list EquipWindow"));
    }

    [Fact]
    public void SaveRoundTripsAndAnUnreadableSaveReadsAsNull()
    {
        var s = new Session("Menu");
        var info = Session.Find<PlayerInfo>("Menu");
        info.SetPlayerData(new PlayerData { level = 4, coins = 9, hp = 50, mines = new List<MinesData> { new MinesData { count = 3 } },
            weapons = new List<WeaponData> { new WeaponData { id = 2, active = true, ammo = 7 } },
            guards = new List<GuardData> { new GuardData { id = 1, weapons = new WeaponData { id = 2 } } }, tutorials = new TutorialData { page = 2 } });
        PlayerData d = info.GetPlayerData();
        Assert.Equal((4, 9, 50f, 3, 2, true, 7, 2, 2), (d.level, d.coins, d.hp, d.mines[0].count, d.weapons[0].id, d.weapons[0].active,
            d.weapons[0].ammo, d.guards[0].weapons.id, d.tutorials.page));
        // Text that does not parse as a save makes GetPlayerData return null rather than throw.
        File.WriteAllText(Path.Combine(s.Save, "playerInfo.dat"), "garbage");
        Assert.Null(info.GetPlayerData());
    }

    [Fact]
    public void SelectLevelSceneThrowsForAnUnknownIdAndPicksTheBossMapByItsField()
    {
        var s = new Session("Menu");
        s.Do("click NewGame");
        var start = Session.Find<StartLevel>("StartLevel");
        // An id past the level table throws and leaves the scene on StartLevel, while id 8 reaches
        // BossMapScene within one 0.02 second step.
        Assert.ThrowsAny<IndexOutOfRangeException>(() => start.SelectLevelScene(9));
        s.Do("wait 0.1");
        Assert.StartsWith("StartLevel", s.Show());
        start.SelectLevelScene(8);
        s.Do("wait 0.02");
        Assert.StartsWith("BossMapScene", s.Show());
    }
}
