/*
 * Plays levels through Session.Play and Host commands, letting simulated time pass with wait. It
 * checks spawned objects, player movement, bullets, bombs and the HUD, and on a running level it
 * also calls EnemyManager methods directly. Every Session.Play resets the static fields to their
 * start values with fresh collections, so EnemyManager.enemyList holds only the current run's
 * enemies. Positions are compared as the text that list prints, which ties assertions to exact
 * coordinates in that printed form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests
{
    // Positions of the listed objects, as list prints them.
    static string[] At(Session s, string name) { return s.Do("list " + name).Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(l.IndexOf(" (") + 1)).ToArray(); }

    /// <summary>
    /// Finds the EnemyManager component on the active object of that name.
    /// </summary>
    static EnemyManager Em() { return Session.Find<EnemyManager>("EnemyManager"); }

    static Vector3 Pos(string name) { return Session.Find(name).transform.position; }

    [Fact]
    public void WavesSpawnThePoolThenScalapendrasThenBosses()
    {
        // Level 4 has no zombies at 0.9 s and has 2 zombies plus 2 runners by 4.6 s. Each sits on
        // a spawn point with an appear effect at the same place, and both the manager's counter
        // and its list count 4.
        var s = Session.Play(4);
        string[] points = At(s, "SpawnPoint");
        s.Do("wait 0.9");
        Assert.Empty(At(s, "Zombie"));
        s.Do("wait 3.7");
        Assert.Equal((2, 2, 0), (At(s, "Zombie").Length, At(s, "Runner").Length, At(s, "Brute").Length));
        Assert.Subset(points.ToHashSet(), At(s, "Zombie").Concat(At(s, "Runner")).ToHashSet());
        Assert.Equal(At(s, "Zombie").Concat(At(s, "Runner")).OrderBy(p => p), At(s, "AppearFX").OrderBy(p => p));
        Assert.Equal((4, 4), (Em().enemyCounter, EnemyManager.enemyList.Count));

        // On level 2 the Scalapendras arrive between 2.9 s and 3.1 s. At that point the flash
        // text, music clip, face icon and camera position all change, and four appear in pairs at
        // x = -10 and x = 10.
        s = Session.Play(2);
        s.Do("wait 2.9");
        Assert.Contains("FlashText: \"\"", s.Show());
        Assert.Empty(At(s, "Scalapendra("));
        s.Do("wait 0.2");
        Assert.NotEqual(new Vector3(0, 20, 0), Session.Find("Main Camera").transform.localPosition);
        Assert.Contains("FlashText: \"The Scalapendras are coming!\"", s.Show());
        Assert.Equal("scalapendra", Session.Find<AudioSource>("AudioController").clip.name);
        Assert.Equal("scalapendras", Session.Find<Animator>("FaceIcon").state);
        Assert.Equal(new[] { "(-10.0, 0.0, 15.0)", "(-10.0, 0.0, 15.0)", "(10.0, 0.0, 15.0)", "(10.0, 0.0, 15.0)" }, At(s, "Scalapendra(").OrderBy(p => p));

        // After the player is moved for one second, level 3 has no zombies by 5.1 s and has two
        // Boss1 clones 4 apart on x.
        s = Session.Play(3);
        s.Do("axis -1 1\nwait 1\naxis 0 0\nwait 4.1");
        Assert.Empty(At(s, "Zombie"));
        Assert.Equal(new[] { "(20.0, 0.0, -20.0)", "(24.0, 0.0, -20.0)" }, At(s, "Boss1(").OrderBy(p => p));
        Assert.Equal("boss", Session.Find<AudioSource>("AudioController").clip.name);
        Assert.Equal("boss", Session.Find<Animator>("FaceIcon").state);
        Assert.Contains("FlashText: \"The boss is here!\"", s.Show());
    }

    [Fact]
    public void AxesMoveThePlayerAndTheMouseTurnsIt()
    {
        var s = Session.Play(1);
        // One second on the horizontal axis and half a second on the vertical one leave the player
        // at x = 6, z = -3 once both axes are back at zero.
        s.Do("axis 1 0\nwait 1\naxis 0 -1\nwait 0.5\naxis 0 0\nwait 0.1");
        Assert.Contains("Player (6.0, 0.0, -3.0)", s.Do("list Player"));
        // Each mouse point turns the player to face +z, then -x, checked to within 0.01.
        s.Do("mouse 6 10\nwait 0.02");
        Assert.True(Vector3.Distance(new Vector3(0, 0, 1), Session.Find("Player").transform.forward) < 0.01f);
        s.Do("mouse -4 -3\nwait 0.02");
        Assert.True(Vector3.Distance(new Vector3(-1, 0, 0), Session.Find("Player").transform.forward) < 0.01f);
    }

    [Fact]
    public void FireShootsBulletsThatKillUntilTheAmmoIsOut()
    {
        var s = Session.Play(1, d => d.weapons[0].ammo = 6);
        // Waiting 3.6 s lets the first wave appear, so enemyList[0] exists to aim at.
        s.Do("wait 3.6");
        Vector3 z = EnemyManager.enemyList[0].transform.position;
        // The mouse is given the enemy's world x and z. Half a second of fire spends some of the 6
        // rounds, and one more second lets the bullets land.
        s.Do($"mouse {z.x} {z.z}\nwait 0.02\nhold Fire1\nwait 0.5");
        Assert.DoesNotContain("RifleAmmo: \"6\"", s.Show());
        Assert.NotEmpty(At(s, "Bullet"));
        s.Do("wait 1");
        // Level 1 has 3 zombies by then, so killed counts those gone, and each is worth 10 points.
        int killed = 3 - At(s, "Zombie").Length;
        Assert.InRange(killed, 1, 3);
        Assert.Contains($"Score: \"{10 * killed}\"", s.Show());
        Assert.Contains("RifleAmmo: \"0\"", s.Show());
        // 2.1 s later no bullets remain and the ammo stays at 0.
        s.Do("wait 2.1");
        Assert.Empty(At(s, "Bullet"));
        Assert.Contains("RifleAmmo: \"0\"", s.Show());
    }

    [Fact]
    public void HiredGuardKillsTheEnemiesInItsRange()
    {
        // Guard id 0 is placed as Guard1 at (-2, 0, -2), and no Guard2 object is active.
        var s = Session.Play(1, d => d.guards.Add(new GuardData { id = 0, hp = 200, weapons = new WeaponData { id = 0, active = true } }));
        Assert.Equal("(-2.0, 0.0, -2.0)", At(s, "Guard1")[0]);
        Assert.Empty(At(s, "Guard2"));
        // After 6 s the only zombies left are at (15, 0, 10), and the score counts 10 for each of
        // the 3 that is gone.
        s.Do("wait 6");
        string[] left = At(s, "Zombie");
        Assert.All(left, p => Assert.Equal("(15.0, 0.0, 10.0)", p));
        Assert.Contains($"Score: \"{10 * (3 - left.Length)}\"", s.Show());
    }

    [Fact]
    public void BombsCountDownAndBlastTheEnemiesNearby()
    {
        var s = Session.Play(1, d => { d.mines[0].count = 1; d.mines[1].count = 1; });
        s.Do("wait 3.6");
        Vector3 z = EnemyManager.enemyList[0].transform.position;
        // Moving by the signs of the enemy's x and z for 1.6 s brings the player near it before
        // both the button and Q are used. With one mine in stock only one is placed, and its timer
        // shows 2.
        s.Do($"axis {Math.Sign(z.x)} {Math.Sign(z.z)}\nwait 1.6\naxis 0 0\nclick FireBomb\nkey Q");
        string shown = s.Show();
        Assert.Contains("FireBombCount: \"0\"", shown);
        Assert.Contains("TimerText: \"2\"", shown);
        Assert.Single(At(s, "FireMine"));
        // near counts the enemies standing exactly where the aimed-at one stood, the ones the
        // blast must reach.
        int near = EnemyManager.enemyList.Count(e => e.transform.position == z), all = EnemyManager.enemyList.Count;
        // After 3 s the timer is gone and exactly the near enemies are dead, worth 10 each.
        s.Do("wait 3");
        Assert.Empty(At(s, "BombTimer"));
        Assert.Equal(all - near, At(s, "Zombie").Length);
        Assert.DoesNotContain($"{z}", string.Join(" ", At(s, "Zombie")));
        Assert.Contains($"Score: \"{10 * near}\"", s.Show());
        // The plasma mine is placed the same way, through E and its button, and ends in one
        // explosion.
        s.Do("key E\nclick PlasmaBomb");
        Assert.Contains("PlasmaBombCount: \"0\"", s.Show());
        Assert.Single(At(s, "PlasmaMine"));
        s.Do("wait 3");
        Assert.Single(At(s, "PlasmaExplosion"));
    }

    [Fact]
    public void SetLevelParsesThePoolAndFieldsAndRejectsARepeatedId()
    {
        Session.Play(1);
        EnemyManager em = Em();
        // setLevel adds to the existing pool, so the pool is cleared first. A second call for
        // level 5 repeats an id and throws ArgumentException.
        em.EnemyIdsDic.Clear();
        em.setLevel(5);
        // Level 5's pool holds enemy ids 1 and 2 with 2 each.
        Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 2 } }, em.EnemyIdsDic);
        Assert.Equal((3, 2f, true, 4f, 1f, 1f, 2f, false), (em.maxEnemyCountatOnce, em.spawnTime, em.isScalapendra, em.ScalapendraInitDelay,
            em.ScalapendrasAmount, em.ScalapendrasFequance, em.ScalapedraTime, em.isBoss));
        Assert.Throws<ArgumentException>(() => em.setLevel(5));
        em.EnemyIdsDic.Clear();
        // Level 6 is a boss level with an empty pool, one enemy at once and a 2 s boss delay.
        em.setLevel(6);
        Assert.Empty(em.EnemyIdsDic);
        Assert.Equal((1, true, 2f), (em.maxEnemyCountatOnce, em.isBoss, em.bossInitDelay));
    }

    [Fact]
    public void RandomEnemyIdIsTheHighestCountLastOnATieAndZeroWhenEmpty()
    {
        Session.Play(1);
        EnemyManager em = Em();
        // The id with the largest count wins: 2 with 5 over 1 with 1.
        em.EnemyIdsDic = new Dictionary<int, int> { { 2, 5 }, { 1, 1 } };
        Assert.Equal(2, em.GetRandomEnemyId());
        // On a tie at 3, the id inserted later (1) beats 2, and an empty pool gives 0.
        em.EnemyIdsDic = new Dictionary<int, int> { { 0, 1 }, { 2, 3 }, { 1, 3 } };
        Assert.Equal(1, em.GetRandomEnemyId());
        em.EnemyIdsDic.Clear();
        Assert.Equal(0, em.GetRandomEnemyId());
    }

    [Fact]
    public void ClosestEnemyIsTheNearestAppearedOneInRangeElseNull()
    {
        var s = Session.Play(1);
        EnemyManager em = Em();
        Transform from = Session.Find("StarPoint1").transform;
        // With no enemies spawned the result is null.
        Assert.Null(EnemyManager.GetClosestEnemy(from, 100));
        em.EnemyIdsDic[0] = 20;
        // Enemies that have just spawned are not yet found, so the result stays null until 0.6 s
        // later.
        for (int i = 0; i < 8; i++) em.Spawn();
        Assert.Null(EnemyManager.GetClosestEnemy(from, 100));
        s.Do("wait 0.6");
        float d = EnemyManager.enemyList.Min(e => Vector3.Distance(e.transform.position, from.position));
        // The result is an enemy at the smallest distance. With the range equal to that distance
        // the result is null, so a match must be strictly nearer than the range.
        Transform t = EnemyManager.GetClosestEnemy(from, 100);
        Assert.Equal(d, Vector3.Distance(t.position, from.position));
        Assert.Contains(EnemyManager.enemyList, e => e.transform == t);
        Assert.Null(EnemyManager.GetClosestEnemy(from, d));
    }

    [Fact]
    public void BombHitsAtMostFiveFireOrTenPlasmaEnemiesInRange()
    {
        var s = Session.Play(1, d => { d.mines[0].count = 1; d.mines[1].count = 1; });
        EnemyManager em = Em();
        Vector3 p1 = Pos("SpawnPoint1");
        Func<int> near = () => EnemyManager.enemyList.Count(e => e.transform.position == p1);
        // A large pool of id 0 keeps Spawn working. Every enemy not on SpawnPoint1 is killed,
        // until at least 16 stand there.
        em.EnemyIdsDic[0] = 999;
        while (near() < 16)
        {
            em.Spawn();
            foreach (EnemyHealth e in EnemyManager.enemyList.ToArray()) if (e.transform.position != p1) e.Death();
        }
        // Clearing the pool stops further spawns, so n stays fixed.
        em.EnemyIdsDic.Clear();
        int n = near();
        // The fire mine kills exactly 5 of the n, and only SpawnPoint1 enemies remain. The plasma
        // mine then kills 10 more, leaving n - 15. Since n is at least 16, the cap rather than the
        // crowd sets the count: n = 16 goes 16, 11, 1.
        s.Do("axis -1 1\nwait 1.6\naxis 0 0\nkey Q\nwait 3.1");
        Assert.Equal((n - 5, n - 5), (near(), At(s, "Zombie").Length));
        s.Do("key E\nwait 3.1");
        Assert.Equal(n - 15, near());
    }

    [Fact]
    public void BombHurtsABoss20PerHitAndKeepsHittingIt()
    {
        // Level 7 has a Boss2 clone by 2.1 s, and walking toward it for 3.8 s puts the fire mine
        // in reach.
        var s = Session.Play(7, d => d.mines[0].count = 1);
        s.Do("wait 2.1");
        Vector3 b = Pos("Boss2(Clone)");
        s.Do($"axis {Math.Sign(b.x)} {Math.Sign(b.z)}\nwait 3.8\naxis 0 0\nkey Q\nwait 3.1");
        // The boss survives the blast with 10 health, and the score shows 150.
        Assert.Single(At(s, "Boss2("));
        Assert.Equal(10f, EnemyManager.enemyList.Single().currentHealth);
        Assert.Contains("Score: \"150\"", s.Show());
    }
}
