/*
 * Drives the game through scripted scenes: each test builds a fresh menu or game scene, feeds it
 * text commands such as wait, look, tilt and trigger through Run, and checks both the status text
 * Run returns and the objects it then finds in the scene. The helpers read the current music clip
 * and the player's last one-shot sound, kill every enemy, and step frames until a condition holds.
 * Tests reach the game through Instance singletons after each scene is built, and they share the
 * engine's static clock, time scale and random state, which is why parallel runs are turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;

//The scenes share the engine's static state, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    #region Helpers
    static EnemyHealth[] Enemies() { return Object.FindObjectsOfType<EnemyHealth>(); }

    static string Music() { return MusicManager.Instance.GetComponent<AudioSource>().clip.name; }

    static AudioClip OneShot() { return Player.Instance.GetComponent<AudioSource>().lastOneShot; }

    //Runs frames until the condition holds, at most for the given seconds
    static void Until(Func<bool> condition, float seconds)
    {
        // The condition is checked before every frame, so stepping stops as soon as it holds; the
        // frame budget is seconds divided by Host.frameTime, and the final Assert fails the test
        // if the budget ran out first.
        for (int i = 0; i < seconds / Host.frameTime && !condition(); i++) Host.Frame();
        Assert.True(condition());
    }

    static void KillAll()
    {
        // 10000 damage is meant to kill any enemy with one call; the dead-enemy test below expects
        // a second call on an enemy that is already dead to change nothing.
        foreach (EnemyHealth enemy in Enemies()) enemy.TakeDamage(10000);
    }
    #endregion

    #region Gameplay
    [Fact]
    public void MenuFlightSpawnsShipsAndHidesTheFader()
    {
        Scene menu = Scene.Menu();
        // The six ships are in place by 0.4 seconds while the fader still shows, and by 0.6
        // seconds the fader is gone.
        Assert.Contains("ships=6 fader=True", menu.Run("wait 0.4"));
        Assert.Contains("fader=False", menu.Run("wait 0.2"));
        // Every waypoint must lie within 150 units of the capital ship's position.
        Assert.All(FightScene.Instance.targets, t => Assert.True(Vector3.Distance(t.transform.position, FightScene.Instance.capitalVector) <= 150f));
        MenuEnemy ship = Object.FindObjectsOfType<MenuEnemy>()[0];
        Vector3 start = ship.transform.position;
        Assert.Contains("ships=8", menu.Run("wait 3"));
        // A ship counts as flying when it has moved more than 10 units in 3 seconds and is heading
        // for one of the scene's waypoints.
        Assert.True(Vector3.Distance(start, ship.transform.position) > 10f);
        Assert.Contains(ship.currentTarget, FightScene.Instance.targets);
        Assert.Contains("ships=12", menu.Run("wait 30"));
    }

    [Fact]
    public void GameStartReadsThePrefsAndResetsTheScore()
    {
        string prefs = Path.GetTempFileName();
        // The prefs file holds one key=value pair per line; setting both keys to 1 must turn on VR
        // mode and trigger shooting.
        File.WriteAllText(prefs, "VR Mode=1\nUse the trigger to shoot=1\n");
        Scene game = Scene.Game(prefs);
        Assert.Contains("score=0 wave=0 kills=0", game.Run("wait 0.02"));
        Assert.True(Cardboard.SDK.VRModeEnabled);
        Assert.True(GameController.Instance.triggerToShoot);
        Assert.Equal("Jumping", OneShot().name);
        Assert.True(game.fader.activeSelf);
        game.Run("wait 0.5");
        Assert.False(game.fader.activeSelf);
    }

    [Fact]
    public void WavesSpawnClearAndGrow()
    {
        Scene game = Scene.Game(null);
        // No enemy exists at 2.9 seconds; by 4.9 seconds the first wave of four is alive and the
        // incoming-jump sound has played.
        Assert.Contains("alive=0", game.Run("wait 2.9"));
        Assert.Contains("alive=4", game.Run("wait 2"));
        Assert.Equal("IncomingJump", OneShot().name);
        KillAll();
        Assert.Contains("wave=1", game.Run("wait 0.4"));
        Assert.Equal("WaveCleared", OneShot().name);
        // After clearing the first wave, the next wave reaches six; two more seconds at six show
        // that it stops there instead of topping up.
        Until(() => SpawnManager.Instance.currentlyAlive == 6, 6f);
        game.Run("wait 2");
        Assert.Equal(6, SpawnManager.Instance.currentlyAlive);
    }

    [Fact]
    public void EnemiesTurnTowardTheirWaypointAndTakeTheNextWithinTheBuffer()
    {
        Scene game = Scene.Game(null);
        game.Run("wait 5");
        EnemyCruiser enemy = Object.FindObjectsOfType<EnemyCruiser>()[0];
        GameObject target = enemy.currentTarget;
        Assert.Contains(target, EnemyManager.Instance.targets);
        Vector3 away = enemy.transform.position - target.transform.position;
        // The enemy is put 200 units from its waypoint facing straight away from it, 180 degrees
        // off course.
        enemy.transform.position = target.transform.position + away.normalized * 200f;
        enemy.transform.rotation = Quaternion.LookRotation(away);
        game.Run("wait 1");
        Assert.Same(target, enemy.currentTarget);
        // One second later it must keep the same waypoint and have turned to within 120 degrees of
        // it.
        Assert.True(Vector3.Angle(enemy.transform.forward, target.transform.position - enemy.transform.position) < 120f);
        // Standing on the waypoint is inside any buffer distance, so the very next frame must pick
        // another waypoint.
        enemy.transform.position = target.transform.position;
        game.Run("wait 0.02");
        Assert.NotSame(target, enemy.currentTarget);
    }

    [Fact]
    public void GazeShootsWhenTheTriggerIsOffAndTheTriggerShootsWhenItIsOn()
    {
        Scene game = Scene.Game(null);
        game.Run("wait 5");
        game.Run("look");
        // A look must damage exactly one enemy, by 50, and tint its material red.
        EnemyHealth gazed = Enemies().Single(e => e.currentHealth < e.enemyHealth);
        Assert.Equal(gazed.enemyHealth - 50, gazed.currentHealth);
        Assert.Equal(new Color(1, 0, 0, 1), gazed.GetComponent<Renderer>().material.color);

        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, "Use the trigger to shoot=1");
        game = Scene.Game(prefs);
        game.Run("wait 5");
        game.Run("look");
        // With trigger shooting on, looking alone leaves every enemy at full health; only the
        // trigger deals the shot.
        Assert.All(Enemies(), e => Assert.Equal(e.enemyHealth, e.currentHealth));
        game.Run("trigger");
        Assert.Single(Enemies(), e => e.currentHealth == e.enemyHealth - 50);
    }

    [Fact]
    public void AKilledEnemyScoresExplodesAndReturnsToThePool()
    {
        Scene game = Scene.Game(null);
        // 1000 damage per shot makes the first gaze shot a kill.
        Player.Instance.GetComponent<PlayerFire>().damagePerShot = 1000;
        game.Run("wait 5");
        EnemyHealth[] before = Enemies();
        Assert.Contains("kills=1 alive=3", game.Run("look"));
        // The killed enemy is the one that went inactive, which is how it sits back in the pool.
        EnemyHealth killed = before.Single(e => !e.gameObject.activeSelf);
        Assert.Equal(killed.scoreValue.ToString(), GameController.Instance.scoreText.text);
        Text text = Object.FindObjectsOfType<Text>().Single(t => t.transform.parent != null && t.transform.parent.name == "Explosion(Clone)");
        Assert.Equal("+ " + killed.scoreValue, text.text);
        GameObject prefab = SpawnManager.Instance.enemyTypes.Select(t => t.enemyPrefab).Single(p => p.name + "(Clone)" == killed.name);
        // Spawning the same prefab from MainPool must hand back the very same transform, and it
        // must come back at full health.
        Assert.Same(killed.transform, PoolManager.Pools["MainPool"].Spawn(prefab, Vector3.zero, Quaternion.identity));
        Assert.Equal(killed.enemyHealth, killed.currentHealth);

        //An explosion spawned at the target that has no score text
        EnemyHealth atTarget = Enemies()[0];
        // A particle-only explosion, spawned at the enemy itself, has no score text, and the kill
        // must still count.
        GameObject bare = new GameObject("BareExplosion", typeof(ParticleSystem));
        bare.SetActive(false);
        atTarget.explosion = bare.transform;
        atTarget.spawnExplosionAtTarget = true;
        atTarget.expTarget = atTarget.transform;
        atTarget.TakeDamage(10000);
        Assert.Equal(2, GameController.Instance.killCount);
    }

    [Fact]
    public void EnemyLasersHitThePlayerUntilTheGameIsOver()
    {
        Scene game = Scene.Game(null);
        Player.Instance.GetComponent<PlayerFire>().damagePerShot = 1000;
        game.Run("wait 5");
        game.Run("look");
        PlayerHealth health = Player.Instance.GetComponent<PlayerHealth>();
        Until(() => health.currentHealth < 100, 20f);
        // Laser hits must lower the player's health in steps of 10.
        Assert.Equal(0, health.currentHealth % 10);
        Until(() => health.isDead, 60f);
        // The game-over screen is expected 3 seconds after death, so it must not show at 2.9
        // seconds and must show at 3.0.
        float shown = Time.timeSinceLevelLoad + 3f;
        Assert.True(GameStateManager.Instance.gameOver);
        Assert.DoesNotContain("game over", game.Run("wait 2.9"));
        GameController figures = GameController.Instance;
        Match shownFigures = Regex.Match(game.Run("wait 0.1"), string.Format(@"game over: score={0} wave={1} destroyed={2} time=(\d+):(\d\d)$", figures.score, figures.waveCount, figures.killCount));
        // The shown time, minutes times 60 plus seconds, must fall within the last second before
        // the display moment; for example a display at 125.4 seconds must read 2:05.
        Assert.InRange(int.Parse(shownFigures.Groups[1].Value) * 60 + int.Parse(shownFigures.Groups[2].Value), shown - 1f, shown);
    }

    [Fact]
    public void PauseStopsTheGameAndTheNextPressResumesIt()
    {
        Scene game = Scene.Game(null);
        game.Run("wait 5");
        // Tilting pauses: calm music, no arrows, the pause canvas shown and the cockpit hidden.
        Assert.Contains("paused=True music=Calm arrows=0", game.Run("tilt"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameStateManager.Instance.pauseCanvas.activeSelf);
        Assert.False(GameStateManager.Instance.playerCockpit.activeSelf);
        // A full second waited while paused leaves the scaled clock at 5.02; after resuming, one
        // 0.02-second wait moves it to 5.04.
        Assert.Contains("time=5.02", game.Run("wait 1"));
        Assert.Contains("paused=False", game.Run("tilt"));
        Assert.False(GameStateManager.Instance.pauseCanvas.activeSelf);
        Assert.Contains("time=5.04", game.Run("wait 0.02"));
    }

    [Fact]
    public void AnEnemyOffCameraShowsItsArrowAndOnCameraHidesIt()
    {
        Scene game = Scene.Game(null);
        game.Run("wait 5");
        game.Run("look");
        // After the look, the nearest enemy is in view, so it must have no arrow.
        Transform enemy = Object.FindObjectsOfType<GazedAt>().OrderBy(e => Vector3.Distance(e.transform.position, game.eye.transform.position)).First().transform;
        Assert.DoesNotContain(Object.FindObjectsOfType<IndicatorArrow>(), a => a.target == enemy);
        // Turning the eye to face straight away from the enemy must create its arrow under
        // PlayerCanvas; looking back hides that arrow without removing it.
        game.eye.transform.LookAt(game.eye.transform.position - (enemy.position - game.eye.transform.position));
        game.Run("wait 0.02");
        IndicatorArrow arrow = Object.FindObjectsOfType<IndicatorArrow>().Single(a => a.target == enemy);
        Assert.Equal("PlayerCanvas", arrow.transform.parent.name);
        game.eye.transform.LookAt(enemy.position);
        game.Run("wait 0.02");
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void ThePlayerFliesWhereItLooksAndStopsAtGameOver()
    {
        Scene game = Scene.Game(null);
        // A 90-degree turn about the y axis points the gaze along +x.
        game.eye.transform.rotation = Quaternion.Euler(0, 90, 0);
        game.Run("wait 1");
        // After one second the head must be about 3 units along x and still near 0 on z, checked
        // to one decimal place, so the player moves about 3 units per second where it looks.
        Assert.Equal(3f, game.head.transform.position.x, 1);
        Assert.Equal(0f, game.head.transform.position.z, 1);
        // 100 damage kills the player, and from then on the head must not move.
        Player.Instance.GetComponent<PlayerHealth>().TakeDamage(100);
        Vector3 stopped = game.head.transform.position;
        game.Run("wait 1");
        Assert.Equal(stopped, game.head.transform.position);
    }

    [Fact]
    public void CombatMusicPlaysInAWaveAndCalmMusicAtGameOver()
    {
        Scene game = Scene.Game(null);
        Assert.Contains("music=Calm", game.Run("wait 2.9"));
        // Combat music starts with the first wave, between 2.9 and 3.1 seconds, and calm music
        // returns on the frame after death.
        Assert.Contains("music=Combat", game.Run("wait 0.2"));
        Player.Instance.GetComponent<PlayerHealth>().TakeDamage(100);
        Assert.Contains("music=Calm", game.Run("wait 0.02"));
    }
    #endregion

    #region Rules
    [Fact]
    public void TheFireEffectGrowsAt90And50And25PercentHealth()
    {
        Scene game = Scene.Game(null);
        game.Run("wait 5");
        EnemyHealth enemy = Enemies()[0];
        ParticleSystem fire = enemy.fireDamage.GetComponent<ParticleSystem>();
        // percent is one hundredth of the health, cut to a whole number; with 300 health it is 3,
        // so 5 percent of damage leaves 95 percent with no fire, the next 5 percent reaches 90
        // percent and shows fire at size 1, 45 percent more reaches 45 percent for size 1.5, and
        // 25 percent more reaches 20 percent for size 1.75.
        int percent = (int)enemy.enemyHealth / 100;
        enemy.TakeDamage(5 * percent);
        Assert.False(enemy.fireDamage.activeSelf);
        enemy.TakeDamage(5 * percent);
        Assert.True(enemy.fireDamage.activeSelf);
        Assert.Equal(1f, fire.startSize);
        enemy.TakeDamage(45 * percent);
        Assert.Equal(1.5f, fire.startSize);
        enemy.TakeDamage(25 * percent);
        Assert.Equal(1.75f, fire.startSize);
    }

    [Fact]
    public void ADeadEnemyTakesNoMoreDamage()
    {
        Scene game = Scene.Game(null);
        game.Run("wait 5");
        EnemyHealth enemy = Enemies()[0];
        // The second call hits an enemy that is already dead and must add no kill, no score and no
        // drop in the alive count, which stays at 3 of the first wave's four.
        enemy.TakeDamage(10000);
        enemy.TakeDamage(10000);
        Assert.Equal(1, GameController.Instance.killCount);
        Assert.Equal(3, SpawnManager.Instance.currentlyAlive);
        Assert.Equal(enemy.scoreValue, GameController.Instance.score);
    }

    [Fact]
    public void APredefinedWaveSpawnsItsEnemiesAndAnyOtherIsSharedOutByRatio()
    {
        Scene.Game(null).Run("wait 5");
        // The first wave is predefined as one heavy cruiser and three cruisers.
        Assert.Equal(1, Enemies().Count(e => e.name == "HeavyCruiser(Clone)"));
        Assert.Equal(3, Enemies().Count(e => e.name == "Cruiser(Clone)"));

        Scene game = Scene.Game(null);
        // Moving the predefined entry to wave 1 leaves the first wave to the ratio split, which
        // the assertions expect to give two heavy cruisers and three cruisers.
        SpawnManager.Instance.waves[0].wave = 1;
        game.Run("wait 5");
        Assert.Equal(2, Enemies().Count(e => e.name == "HeavyCruiser(Clone)"));
        Assert.Equal(3, Enemies().Count(e => e.name == "Cruiser(Clone)"));
    }

    [Fact]
    public void EverySpawnPointGetsEnemiesButABlockedOneNone()
    {
        foreach (bool blockLast in new[] { false, true })
        {
            Scene game = Scene.Game(null);
            // Raising both amounts to 30 spawns enough enemies over 1000 frames that each open
            // spawn point should be used.
            SpawnManager.Instance.startingAmount = 30;
            SpawnManager.Instance.maxEnemyAmount = 30;
            Vector3[] points = SpawnManager.Instance.spawnPositions.Select(p => p.position.position).ToArray();
            if (blockLast)
            {
                // A sphere collider on the enemy layer at the fourth spawn point is expected to
                // stop any spawn there.
                GameObject blocker = new GameObject("Blocker", typeof(SphereCollider));
                blocker.layer = Scene.EnemyLayer;
                blocker.transform.position = points[3];
            }
            HashSet<EnemyHealth> seen = new HashSet<EnemyHealth>();
            int[] used = new int[4];
            for (int i = 0; i < 1000; i++)
            {
                game.Run("wait 0.02");
                foreach (EnemyHealth enemy in Enemies())
                    if (seen.Add(enemy)) used[Array.FindIndex(points, p => Vector3.Distance(p, enemy.transform.position) < 40f)]++;
            }
            Assert.All(used.Take(3), n => Assert.True(n > 0));
            // The open run must use the fourth point and the blocked run must not use it.
            Assert.Equal(blockLast, used[3] == 0);
        }
    }

    [Fact]
    public void NoMoreEnemiesAreAliveThanMaxEnemyAmount()
    {
        Scene game = Scene.Game(null);
        SpawnManager.Instance.startingAmount = 20;
        // Even with a starting amount of 20, no more than 7 enemies may be alive.
        Assert.Contains("alive=7", game.Run("wait 10"));
    }

    [Fact]
    public void NoWaveLaunchesWhenThePlayerIsDead()
    {
        Scene game = Scene.Game(null);
        Player.Instance.GetComponent<PlayerHealth>().TakeDamage(100);
        // With the player dead before the first wave is due, no enemy spawns within 5 seconds and
        // the music stays calm.
        Assert.Contains("alive=0 health=0", game.Run("wait 5"));
        Assert.Equal("Calm", Music());
    }

    [Fact]
    public void EachPauseInputTogglesThePause()
    {
        Scene game = Scene.Game(null);
        foreach (string input in new[] { "tilt", "escape", "pause" })
        {
            // Each input must both pause the game, setting the time scale to 0, and then resume it
            // at the next press, setting it back to 1.
            Assert.Contains("paused=True", game.Run(input));
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("paused=False", game.Run(input));
            Assert.Equal(1f, Time.timeScale);
        }
    }
    #endregion
}
