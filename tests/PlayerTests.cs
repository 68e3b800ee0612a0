/*
 * Plays level scenes seeded by Session.Play and checks combat, damage, winning, losing and pickups
 * through scripted axis, mouse, key and button commands. Walk and BesideFirstEnemy bring the
 * player next to the first enemy in EnemyManager.enemyList. The asserts read live objects found by
 * name and the save written at the end.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    // Walks the player to `stop` units short of `to`, then turns it there.
    static void Walk(Session s, Vector3 to, float stop)
    {
        Vector3 d = to - Session.Find("Player").transform.position;
        // Sets the move axis to the target's x/z direction and waits (distance - stop) / 6
        // seconds, so a target 14.5 units away with stop 2.5 means a 2 second walk; the mouse then
        // aims at the target. Invariant formatting keeps a decimal point in the commands under any
        // culture.
        s.Do(FormattableString.Invariant($"axis {d.normalized.x} {d.normalized.z}\nwait {(d.magnitude - stop) / 6}\naxis 0 0\nmouse {to.x} {to.z}\nwait 0.04"));
    }

    // The first enemy, once it has spawned, with the player walked up to it and facing it.
    static EnemyHealth BesideFirstEnemy(Session s)
    {
        s.Do("wait 1.1");
        EnemyHealth e = EnemyManager.enemyList[0];
        Walk(s, e.transform.position, 2.5f);
        return e;
    }

    [Fact]
    public void FistPunchesTheEnemyInFrontForOneDamage()
    {
        var s = Session.Play(1);
        EnemyHealth e = BesideFirstEnemy(s);
        Assert.Equal("", s.Do("list FistHit"));
        s.Do("down Fist\nup Fist");
        Assert.StartsWith("FistHit(Clone)", s.Do("list FistHit"));
        // The punch takes one point from the enemy, which the mutant test shows at 3 before its
        // blast lands.
        Assert.Equal(2f, e.currentHealth);
    }

    [Fact]
    public void MutantAttackButtonFollowsThePressAndTheBlastHurtsInsideItsWindow()
    {
        var s = Session.Play(1);
        EnemyHealth e = BesideFirstEnemy(s);
        Assert.Contains("MutantAttack: image mutantOn", s.Do("down MutantAttack\nshow"));
        Assert.Equal("", s.Do("list MutantBlast"));
        Assert.Contains("MutantAttack: image mutantOff", s.Do("up MutantAttack\nshow"));
        // Outside mutant mode the press only swaps the button image, and the blast needs isMutant;
        // the 50 damage shows as healed in the final slider check.
        Session.Find<PlayerController>("Player").isMutant = true;
        Session.Find<PlayerHealth>("Player").TakeDamage(50);
        s.Do("down MutantAttack\nwait 0.2");
        Assert.StartsWith("MutantBlast(Clone)", s.Do("list MutantBlast"));
        // At 0.2 seconds the blast exists, yet the enemy still has 3 health and the score is 0. By
        // 0.4 seconds the enemy is destroyed and scored, and health is back at 200/200 despite the
        // 50 damage.
        Assert.Equal(3f, e.currentHealth);
        Assert.Contains("Score: \"0\"", s.Show());
        s.Do("wait 0.2");
        Assert.True(e == null);
        Assert.DoesNotContain("Score: \"0\"", s.Show());
        Assert.Contains("HealthSlider: slider 200/200", s.Show());
    }

    [Fact]
    public void TakeDamageFlashesHalfHealthIconThenDeathSlideAndGameOver()
    {
        var s = Session.Play(1);
        var h = Session.Find<PlayerHealth>("Player");
        Func<string> face = () => Session.Find<Animator>("FaceIcon").state;
        h.TakeDamage(90);
        Assert.Contains("HealthSlider: slider 110/200", s.Do("wait 0.02\nshow"));
        Assert.Equal(new Color(1f, 0f, 0f, 0.1f), Session.Find<Image>("DamageImage").color);
        Assert.Null(face());
        h.TakeDamage(20);
        s.Do("wait 1");
        // The extra 20 drops health from 110 to 90, below half of 200. A second later the face
        // plays HalfHealth and the red flash has faded.
        Assert.Equal("HalfHealth", face());
        Assert.True(Session.Find<Image>("DamageImage").color.a < 0.01f);
        h.TakeDamage(90);
        Assert.Contains("Die", Session.Find<Animator>("Player").triggers);
        Assert.Contains("EndText: \"GameOver!\"", s.Do("wait 1.1\nshow"));
        // The last 90 kills the player, who slides during death: z is between 5 and 6 at 1.1
        // seconds and between 9.5 and 10 a second later.
        Assert.InRange(Session.Find("Player").transform.position.z, 5f, 6f);
        s.Do("wait 1");
        Assert.InRange(Session.Find("Player").transform.position.z, 9.5f, 10f);
        PlayerData d = s.Saved();
        Assert.Equal((1, 2), (d.level, d.tutorials.page));
        Assert.StartsWith("StartLevel", s.Do("wait 3\nshow"));
    }

    [Fact]
    public void VictorySavesTheRunAndGoesToStartLevel()
    {
        var s = Session.Play(1, d => { d.points = 20; d.coins = 7; d.crystals = 3; d.mines[0].count = 2; d.mines[1].count = 1; d.weapons[0].ammo = 99;
            d.guards.Add(new GuardData { id = 0, hp = 200, weapons = new WeaponData { id = 0, active = true } }); });
        s.Do("key Q\nhold Fire1\nwait 0.5\nrelease Fire1\nwait 2.6");
        for (int i = 0; i < 30 && EnemyManager.enemyList.Count > 0; i++)
        {
            Vector3 p = EnemyManager.enemyList[0].transform.position;
            s.Do(FormattableString.Invariant($"mouse {p.x} {p.z}\nhold Fire1\nwait 0.2"));
        }
        string shown = s.Do("release Fire1\nwait 1.1\nshow");
        Assert.Contains("EndText: \"You Win!\"", shown);
        PlayerData d = s.Saved();
        // The win saves level 2 and raises points from 20 to 50. Coins and crystals stay the same,
        // the first mine kind drops from 2 to 1, the guard is kept and the tutorial page is 2.
        Assert.Equal((2, 50, 7, 3, 1, 1, 1, 2), (d.level, d.points, d.coins, d.crystals, d.mines[0].count, d.mines[1].count, d.guards.Count, d.tutorials.page));
        Assert.Contains($"RifleAmmo: \"{d.weapons[0].ammo}\"", shown);
        Assert.True(d.weapons[0].ammo < 99);
        Assert.Contains("Level2: toggle on", s.Do("wait 4\nshow"));
        Assert.StartsWith("Level01", s.Do("click Play\nshow"));
        Assert.StartsWith("StartLevel", s.Do("click Menu\nshow"));
    }

    [Fact]
    public void WinningUnlocksOnlyFromTheHighestLevelAndTheLastLevelEndsTheGame()
    {
        // Winning level 6 with level 8 already reached keeps the save at 8 and returns to
        // StartLevel, while winning level 8 saves 9 and goes to EndGame.
        foreach (var (level, saved, scene) in new[] { (6, 8, "StartLevel"), (8, 9, "EndGame") })
        {
            var s = Session.Play(level, d => { d.level = 8; d.mines[0].count = 1; });
            s.Do("wait 2.1");
            Walk(s, EnemyManager.enemyList[0].transform.position, 4f);
            Assert.Contains("You Win!", s.Do("key Q\nwait 4.2\nshow"));
            Assert.Equal(saved, s.Saved().level);
            Assert.StartsWith(scene, s.Do("wait 4\nshow"));
        }
    }

    [Fact]
    public void PickupsSpawnOneStarAndCarrotAtATimeMushroomsGrowAndTheFairyFollows()
    {
        var s = Session.Play(1);
        Func<string, int> count = n => s.Do("list " + n).Split('\n', StringSplitOptions.RemoveEmptyEntries).Length;
        Session.Find<StarManager>("StarManager").SpawnFairy();
        // The fairy appears at (0, 0, 12), then holds 1 up and 1 right of the player, even after
        // the player walks.
        Assert.Contains("Fairy(Clone) (0.0, 0.0, 12.0)", s.Do("list Fairy("));
        s.Do("wait 5.2");
        GameObject m = Session.Find("Mashroom(Clone)");
        Assert.Equal(1, count("Mashroom(Clone)"));
        Assert.Contains(m.transform.parent.name + " " + m.transform.position, s.Do("list MashroomPoint"));
        Assert.True(m.transform.localScale.x < 0.5f);
        Assert.Equal("Fairy(Clone) (1.0, 1.0, 0.0)\n", s.Do("list Fairy("));
        s.Do("axis 1 0\nwait 1\naxis 0 0\nwait 1");
        Assert.Equal(1f, m.transform.localScale.x);
        Assert.Equal(Session.Find("Player").transform.position + new Vector3(1f, 1f, 0f), Session.Find("Fairy(Clone)").transform.position);
        s.Do("wait 22.5");
        // No star or carrot exists 29.7 seconds in. There is one of each by 35.1 seconds, and
        // still exactly one of each at 71.1.
        Assert.Equal((0, 0), (count("Star(Clone)"), count("Carrot(Clone)")));
        s.Do("wait 5.4");
        Assert.Equal((1, 1), (count("Star(Clone)"), count("Carrot(Clone)")));
        s.Do("wait 36");
        Assert.Equal((1, 1), (count("Star(Clone)"), count("Carrot(Clone)")));
    }
}
