/*
 * Drives the shop and equipment screens through Host commands on sessions restarted at the level
 * select screen with a prepared save. It checks both the printed screen and the save the game
 * writes. Prices, coins, tutorial hints and the Start button's state are read from the show
 * output, and the save is read through Session.Saved. Comparing the two tells what a purchase
 * writes at once from what only Start writes. The helpers split or flatten the output so that
 * single tiles and weapon lists can be compared as strings.
 */
using System;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The edit runs after page is set to 2, so a test can still choose page 1, as the first and
    /// last tests do.
    /// </summary>
    static Session At(Action<PlayerData> edit) { return Session.With("StartLevel", d => { d.tutorials.page = 2; edit(d); }); }

    static WeaponData W(int id, int ammo, bool on) { return new WeaponData { id = id, ammo = ammo, active = on }; }

    /// <summary>
    /// Splitting the show output on the tile name puts the text before the first tile at index 0
    /// and one piece per tile after it. The last piece also holds everything printed after the last
    /// tile, so with five tiles the Start button and hint are read from t[5].
    /// </summary>
    static string[] Tiles(Session g, string cmd = "") { g.Do(cmd); return g.Show().Split("ShopItem(Clone)"); }

    /// <summary>
    /// Each weapon becomes id:active:ammo in list order, so an active Rifle with 30 rounds reads
    /// 0:True:30.
    /// </summary>
    static string Ws(PlayerData s) { return string.Join(",", s.weapons.ConvertAll(w => w.id + ":" + w.active + ":" + w.ammo)); }

    [Fact]
    public void ShopSellsWeaponsAndStartSaves()
    {
        var g = At(d => { d.coins = 30; d.tutorials.page = 1; });
        string[] t = Tiles(g, "click Shop");
        // Five tiles split into six pieces.
        Assert.Equal(6, t.Length);
        string[] names = { "Rifle", "Shotgun", "Flamethrower", "FireMine", "PlasmaMine" }, prices = { "4", "20", "40", "3", "6" };
        for (int i = 0; i < 5; i++)
        {
            Assert.Contains("image " + names[i] + "\n", t[i + 1]);
            Assert.Contains("Price: \"" + prices[i] + "\"", t[i + 1]);
        }
        Assert.Contains("Start: button (not interactable)", t[5]);
        Assert.Contains("Tap a weapon to buy it.", t[5]);

        // The second click on the bought Rifle charges nothing more: 30 - 4 = 26, and its tile
        // loses its price.
        t = Tiles(g, "click ShopItem(Clone)\nclick ShopItem(Clone)");
        Assert.Contains("Coins: \"26\"", t[0]);
        Assert.DoesNotContain("Price", t[1]);
        Assert.Contains("Start: button\n", t[5]);
        Assert.Contains("Weapon bought!", t[5]);
        // This first purchase is already in the save, unlike the purchases that follow it.
        PlayerData s = g.Saved();
        Assert.True(s.tutorials.buyWeapon);
        Assert.Equal(26, s.coins);
        Assert.Equal("0:True:30", Ws(s));

        // The Shotgun costs 20 (26 to 6), which leaves the Flamethrower's 40 unaffordable and
        // still priced. The save still holds only the Rifle.
        t = Tiles(g, "click ShopItem(Clone) 2\nclick ShopItem(Clone) 3");
        Assert.Contains("Coins: \"6\"", t[0]);
        Assert.Contains("Price: \"40\"", t[3]);
        Assert.Single(g.Saved().weapons);

        // Start writes the pending Shotgun with its 20 rounds, and reopening the shop shows both
        // weapons owned.
        g.Do("click Start");
        Assert.StartsWith("StartLevel", g.Show());
        s = g.Saved();
        Assert.Equal(6, s.coins);
        Assert.Equal("0:True:30,1:True:20", Ws(s));
        t = Tiles(g, "click Shop");
        Assert.DoesNotContain("Price", t[1] + t[2]);
        Assert.Contains("Price: \"40\"", t[3]);
        Assert.Contains("Start: button\n", t[5]);
    }

    [Fact]
    public void EquipmentBuysHealthAmmoAndAGuardThenStartSaves()
    {
        var g = At(d => { d.coins = 50; d.hp = 100; d.tutorials.buyWeapon = true; d.weapons.Add(W(0, 10, true)); d.weapons.Add(W(1, 20, false)); });
        g.Do("click Equipment");
        // Each character section begins with a picture line, so t[1] is the player, t[2] is
        // Guard1, and t[3] is Guard2 plus the rest of the screen.
        string[] t = g.Show().Split("\nPicture: image ");
        Assert.Equal(4, t.Length);
        Assert.StartsWith("player", t[1]);
        Assert.Contains("Health: slider 100/200\nBuy: button\nPrice: \"2\"\nWeaponPicture: image Rifle\nWeaponToggle: toggle on\nAmmo: \"10\"\nBuyAmmo: button\nWeaponPicture: image Shotgun\nWeaponToggle: toggle off\nAmmo: \"20\"", t[1]);
        Assert.Contains("Guard1\nBuy: button\nPrice: \"3\"", t[2]);
        Assert.Contains("Guard2\nBuy: button\nPrice: \"30\"", t[3]);
        Assert.Contains("Start: button (not interactable)", t[3]);
        Assert.Contains("Tap Buy Ammo", t[3]);

        // Health for 2 and Rifle ammo (10 topped up to 30) for 2 bring the coins from 50 to 46.
        // Start stays locked while the guard hint is shown.
        string s = g.Do("click Buy\nclick BuyAmmo\nshow");
        Assert.Contains("Coins: \"46\"", s);
        Assert.Contains("Health: slider 200/200", s);
        Assert.Contains("Rifle\nWeaponToggle: toggle on\nAmmo: \"30\"", s);
        Assert.Contains("Now you can hire a guard", s);
        Assert.Contains("Start: button (not interactable)", s);

        // The second Buy hires Guard1 for 3 (46 to 43). The guard starts at full health with no
        // weapon on, so Start is still locked.
        t = g.Do("click Buy 2\nclick Start\nshow").Split("\nPicture: image ");
        Assert.Contains("Coins: \"43\"", t[0]);
        Assert.Contains("Guard1\nHealth: slider 200/200\nWeaponPicture: image Rifle\nWeaponToggle: toggle off\nAmmo: \"30\"\nWeaponPicture: image Shotgun\nWeaponToggle: toggle off", t[2]);
        Assert.Contains("Start: button (not interactable)", t[3]);
        Assert.Contains("Guard hired!", t[3]);

        // Flipping the toggles arms the guard and unlocks Start. The save then shows the Shotgun
        // active and held by the guard with its 20 rounds.
        s = g.Do("click WeaponToggle 2\nclick WeaponToggle 4\nshow");
        Assert.Contains("Start: button\n", s);
        Assert.Contains("Your guard is armed", s);
        g.Do("click Start");
        Assert.StartsWith("StartLevel", g.Show());
        PlayerData d = g.Saved();
        Assert.Equal(200, d.hp);
        Assert.Equal(43, d.coins);
        Assert.Equal("0:True:30,1:True:20", Ws(d));
        GuardData guard = Assert.Single(d.guards);
        Assert.Equal("0 200 1 20", guard.id + " " + guard.hp + " " + guard.weapons.id + " " + guard.weapons.ammo);
        Assert.True(d.tutorials.buyAmmo && d.tutorials.buyGuard);
    }

    [Fact]
    public void MineTileShowsAFullRefillButChargesOnlyTheMissingOnes()
    {
        // One Plasma mine in stock and 5 coins make the shown full-refill price differ from the
        // charge.
        var g = At(d => { d.coins = 5; d.tutorials.buyWeapon = true; d.mines[1].count = 1; });
        string[] t = Tiles(g, "click Shop");
        Assert.Contains("Price: \"3\"", t[4]);
        Assert.Contains("Price: \"6\"", t[5]);
        // The Plasma tile shows 6, but buying it takes only 4 (5 to 1) and leaves 3 mines saved.
        // With 1 coin left, the Fire tile's 3 cannot be paid, so it stays priced.
        t = Tiles(g, "click ShopItem(Clone) 5\nclick ShopItem(Clone) 4");
        Assert.Contains("Coins: \"1\"", t[0]);
        Assert.DoesNotContain("Price", t[5]);
        Assert.Contains("Price: \"3\"", t[4]);
        g.Do("click Start");
        PlayerData s = g.Saved();
        Assert.Equal(1, s.coins);
        Assert.Equal("0 3", s.mines[0].count + " " + s.mines[1].count);
        // A full Plasma stock shows as bought, with a frame and no price.
        t = Tiles(g, "click Shop");
        Assert.DoesNotContain("Price", t[5]);
        Assert.Contains("boughtFrame", t[5]);
        Assert.Contains("Price: \"3\"", t[4]);
    }

    [Fact]
    public void TutorialStepsFollowCoinsAndStartWaitsForTheGuardWeapon()
    {
        // With 3 coins, below the Rifle's 4, the buy-weapon hint is not shown and Start is open.
        var g = At(d => { d.coins = 3; d.tutorials.page = 1; });
        string s = g.Do("click Shop\nshow");
        Assert.DoesNotContain("Tap a weapon", s);
        Assert.Contains("Start: button\n", s);

        // Ammo costs 2 (4 to 2), which leaves less than Guard1's price of 3. So no guard hint is
        // shown and Start stays open.
        g = At(d => { d.coins = 4; d.tutorials.buyWeapon = true; d.weapons.Add(W(0, 10, true)); });
        s = g.Do("click Equipment\nclick BuyAmmo\nshow");
        Assert.Contains("Coins: \"2\"", s);
        Assert.Contains("Ammo bought! You are ready for battle.", s);
        Assert.DoesNotContain("hire a guard", s);
        Assert.Contains("Start: button\n", s);
        Assert.True(g.Saved().tutorials.buyAmmo);

        // With 3 coins Guard1 is affordable, so Start waits first for the hire and then for a
        // weapon toggled on for the guard.
        g = At(d => { d.coins = 3; d.tutorials.buyWeapon = d.tutorials.buyAmmo = true; d.weapons.Add(W(0, 30, true)); });
        s = g.Do("click Equipment\nshow");
        Assert.Contains("Hire a guard: tap Buy on a guard.", s);
        Assert.Contains("Start: button (not interactable)", s);
        s = g.Do("click Buy 2\nshow");
        Assert.Contains("Guard hired!", s);
        Assert.Contains("Start: button (not interactable)", s);
        Assert.True(g.Saved().tutorials.buyGuard);
        Assert.Contains("Start: button\n", g.Do("click WeaponToggle 2\nshow"));
    }
}
