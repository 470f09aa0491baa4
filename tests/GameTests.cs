using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one scene and one clock for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads its scene from the example, then plays it with the example's commands.</summary>
public class GameTests
{
    /// <summary>
    /// Runs once before any test. Registering Scene0_6 here matters because SceneManager.LoadScene
    /// refuses any name missing from Engine.scenes: it only prints an error and keeps the current
    /// scene.
    /// </summary>
    static GameTests()
    {
        Game.SetUp();
        Engine.AddScene("Scene0_6", Game.Level);
    }

    private static void Load(string scene)
    {
        // Clearing the flag is needed because the menu's exit button calls Application.Quit, which
        // sets Engine.quit in state shared by every later test.
        Engine.quit = false;
        // LoadScene only records the pending scene, so the frame stepped next is what actually
        // swaps it in; objects of the new scene exist only after that step.
        SceneManager.LoadScene(scene);
        Engine.Step(Game.Frame);
    }

    /// <summary>The level with its first plane spawned.</summary>
    private static GameObject Level(string scene = "Scene0_1")
    {
        Load(scene);
        // Six tenths of a second covers the plane's spawn delay, which the start test pins between
        // 0.45 and 0.55 seconds.
        Game.Do("wait 0.6");
        return Plane;
    }

    /// <summary>
    /// Looks the plane up again on each use, so it yields null once the plane is destroyed and the
    /// new plane after a respawn.
    /// </summary>
    private static GameObject Plane => GameObject.Find("Plane(Clone)");
    private static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Scans every live object for an exact name match, which is how tests count the copies of one
    /// prefab.
    /// </summary>
    private static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    private static Vector3 At(string name) => Find(name).transform.position;
    /// <summary>
    /// The child "Bar" has its x scale follow a stat out of 100, so 30 health reads as 0.3.
    /// </summary>
    private static float Bar(string name) => Find(name).transform.Find("Bar").localScale.x;

    /// <summary>
    /// Compares x and y only and ignores z, each within the given tolerance.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual, float within = .01f) =>
        Assert.True(Math.Abs(expected.x - actual.x) <= within && Math.Abs(expected.y - actual.y) <= within,
            $"expected {expected}, got {actual}");

    /// <summary>What the game and the engine print, and the errors they log, while it plays.</summary>
    private static string Capture(Action play)
    {
        // One writer takes both standard output and errors, so the refusal message from LoadScene
        // and any printed exception land in the same text.
        var output = new StringWriter();
        (TextWriter standard, TextWriter error) = (Console.Out, Console.Error);
        Console.SetOut(output);
        Console.SetError(output);
        // The finally block restores the console even when the played code throws, so later tests
        // print normally.
        try { play(); }
        finally
        {
            Console.SetOut(standard);
            Console.SetError(error);
        }
        return output.ToString();
    }

    [Fact]
    public void MenuButtonsLoadTheMissionAndTheMenuAndQuit()
    {
        Load("Menu");
        // A click answers with the active scene name followed by a space, or with "quit" once the
        // exit button has ended the game.
        Assert.StartsWith("Scene0_1 ", Game.Do("click btnMission"));
        Assert.StartsWith("Menu ", Game.Do("click btnMenu"));
        Assert.StartsWith("Scene0_1 ", Game.Do("click btnLevel1"));
        Game.Do("click btnMenu");
        Assert.Equal("quit", Game.Do("click btnExit"));
    }

    [Fact]
    public void LevelStartSpawnsThePlaneHalfASecondInAndDropsTheTitle()
    {
        Load("Scene0_1");
        Assert.Null(Find("WellDone"));
        Assert.Equal("0", Find("Score").GetComponent<Text>().text);
        Game.Do("wait 0.45");
        Assert.Null(Plane);
        Game.Do("wait 0.1");
        Assert.Equal(At("SpawnPoint"), Plane.transform.position);
        Assert.Equal(100f, Plane.GetComponent<PlayerHealth>().health);
        Assert.Same(Plane.transform, Camera.main.GetComponent<CameraScript>().targetTransform);
        Assert.NotNull(Find("Level1"));
        Game.Do("wait 0.5");
        Assert.Null(Find("Level1"));
    }

    [Fact]
    public void JoystickAndArrowsFlyThePlaneAndItsDeathLeavesAnEffect()
    {
        GameObject plane = Level();
        Game.Do("stick 1 0.5");
        Vector3 start = plane.transform.position;
        Game.Do("wait 1");
        // A stick tilt of (1, 0.5) held for one second moves the plane by (5, 2.5), which is five
        // units per second for each unit of tilt.
        Near(start + new Vector3(5f, 2.5f), plane.transform.position);
        Assert.True(plane.transform.Find("Dust").GetComponent<ParticleSystem>().isPlaying);

        Game.Do("stick 0 0");
        // The stick is zeroed first so only the arrow keys act. Each pair, held for one second,
        // moves 0.05 along both axes, positive for right and up and negative for left and down.
        foreach ((string held, float step) in new[] { ("RightArrow UpArrow", .05f), ("LeftArrow DownArrow", -.05f) })
        {
            Array.ForEach(held.Split(' '), key => Game.Do("hold " + key));
            start = plane.transform.position;
            Game.Do("wait 1");
            Array.ForEach(held.Split(' '), key => Game.Do("release " + key));
            Near(start + new Vector3(step, step), plane.transform.position, .002f);
        }

        Vector3 last = plane.transform.position;
        plane.GetComponent<PlayerHealth>().health = 0f;
        Game.Do("wait 0.02");
        Assert.True(plane == null);
        // The burst is expected where the plane last stood before its health hit zero.
        Near(last, At("Burst(Clone)"));
    }

    [Fact]
    public void CameraEasesAfterThePlaneAndHoldsStillWithoutIt()
    {
        GameObject plane = Level();
        Transform camera = Camera.main.transform;
        plane.transform.position = new Vector3(10f, 3f);
        Game.Do("wait 0.3");
        // Three tenths of a second after the plane jumps to x 10, the camera is between 3 and 9,
        // so it eases toward the plane rather than snapping.
        Assert.InRange(camera.position.x, 3f, 9f);
        Game.Do("wait 2");
        // Once settled, the camera sits at the plane's x with y 1 instead of the plane's 3, and
        // keeps z at -10.
        Near(new Vector3(10f, 1f), camera.position, .05f);
        Assert.Equal(-10f, camera.position.z);

        plane.transform.position = new Vector3(20f, 3f);
        plane.GetComponent<PlayerHealth>().health = 0f;
        Game.Do("wait 0.02");
        // Once the plane is gone, the camera keeps exactly the position it had.
        Vector3 held = camera.position;
        Game.Do("wait 1");
        Assert.Equal(held, camera.position);
    }

    [Fact]
    public void Fire1AndBtnShootEachFireOneBulletThatFliesRightAndExpires()
    {
        Level();
        Game.Do("press Fire1");
        // A new bullet appears at once, exactly at (0.6, 3), with no frame of travel yet.
        Assert.Equal(new Vector3(.6f, 3f), At("Bullet(Clone)"));
        Game.Do("click btnShoot");
        Assert.Equal(2, Count("Bullet(Clone)"));
        Assert.All(Engine.Objects.Where(o => o.name == "Bullet(Clone)"),
            b => Assert.Equal(20f, b.GetComponent<Rigidbody2D>().velocity.x));
        // Both bullets are gone within 1.1 seconds.
        Game.Do("wait 1.1");
        Assert.Equal(0, Count("Bullet(Clone)"));
    }

    [Fact]
    public void Fire2AndBtnBombDropABombAndBothButtonsFireTheBulletOnly()
    {
        Level();
        Game.Do("press Fire2");
        Game.Do("click btnBomb");
        Assert.Equal(2, Count("BulletBomb(Clone)"));
        Game.Do("wait 0.5");
        // Half a second after release, the bomb has fallen to a height between 1 and 2.2.
        Assert.InRange(At("BulletBomb(Clone)").y, 1f, 2.2f);
        Game.Do("wait 0.6");
        Assert.Equal(0, Count("BulletBomb(Clone)"));

        // Fire1 is pressed without a frame of its own, so the frame run by "press Fire2" sees both
        // buttons. The expected result is one bullet and no bomb.
        Engine.Press("Fire1");
        Game.Do("press Fire2");
        Assert.Equal((1, 0), (Count("Bullet(Clone)"), Count("BulletBomb(Clone)")));
    }

    /// <summary>Where a value stands after each of the frames to come.</summary>
    private static List<float> Watch(int frames, Func<float> value) =>
        Enumerable.Range(0, frames).Select(_ => { Engine.Step(Game.Frame); return value(); }).ToList();

    /// <summary>
    /// Twelve bullets from the plane, placed level with the enemy, a quarter of a second apart: the
    /// tenth hit kills it for ten points, in a burst, and it is hidden until its clip ends; the two
    /// after it count for nothing.
    /// </summary>
    private static void ShootDown(GameObject enemy, float x, float y)
    {
        Plane.transform.position = new Vector3(x, y);
        for (int i = 0; i < 12; i++)
        {
            Game.Do("press Fire1");
            Game.Do("wait 0.25");
        }
        // On death the enemy is not removed at once: its particles play and its renderer is
        // hidden, and it is destroyed within the following second.
        Assert.True(enemy.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(enemy.GetComponent<Renderer>().enabled);
        Assert.Equal("10", Find("Score").GetComponent<Text>().text);
        Assert.Equal(1, Count("Burst(Clone)"));
        Game.Do("wait 1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void TankDiesAfterTenHits()
    {
        Level();
        GameObject tank = Find("Tank");
        var script = tank.GetComponent<Tank1MovementScript>();
        ShootDown(tank, 11f, 0f);
        Assert.Equal((0f, script.explosionClip), (script.health, tank.GetComponent<AudioSource>().clip));
    }

    [Fact]
    public void TankTurnsAtItsLeftLimitAtTheTilemapAndElseAtItsRightLimit()
    {
        Load("Scene0_1");
        Transform tank = Find("Tank").transform;
        // Over 240 frames the tank patrols between about 12.9 and 15.6 on x and ends up flipped,
        // with a negative x scale.
        List<float> x = Watch(240, () => tank.position.x);
        Assert.InRange(x.Min(), 12.9f, 13f);
        Assert.InRange(x.Max(), 15.5f, 15.6f);
        Assert.Equal(-1f, tank.localScale.x);

        Load("Scene0_1");
        // Moving the tilemap far away removes the turn it causes, so the tank reaches its right
        // limit of about 16.5 instead.
        Find("Tilemap").transform.position = new Vector3(100f, -10f);
        Assert.InRange(Watch(240, () => Find("Tank").transform.position.x).Max(), 16.5f, 16.6f);
    }

    [Fact]
    public void EnemyPlaneBobsRestsAndDiesAfterTenHits()
    {
        Load("Scene0_1");
        GameObject enemy = Find("EnemyPlane");
        List<float> y = Watch(120, () => enemy.transform.position.y);
        Assert.InRange(y.Max(), 2.8f, 2.83f);
        Assert.InRange(y.Min(), 1.97f, 2f);
        // The enemy plane bobs between about 2 and 2.83, and spends 28 to 34 of the 120 frames
        // below 2, its resting spell.
        Assert.InRange(y.Count(h => h < 2f), 28, 34);
        Game.Do("wait 0.6");
        ShootDown(enemy, 21f, 2.4f);
    }

    [Fact]
    public void EachEnemyWeaponFiresFromItsFirePointOncePerFireRate()
    {
        // Loads without the Load helper, so the first step of the loop is the one that brings the
        // scene in.
        SceneManager.LoadScene("Scene0_1");
        var seen = new Dictionary<GameObject, float>();
        for (int i = 0; i < 120; i++)
        {
            Engine.Step(Game.Frame);
            // Each enemy shell is checked only on the first frame it is seen. Its spawn time is
            // recorded and its position must equal its fire point in that same frame.
            foreach (GameObject shell in Engine.Objects.Where(o => o.name.StartsWith("Enemy") && o.name.EndsWith("(Clone)") && !seen.ContainsKey(o)))
            {
                seen[shell] = Time.time;
                // Any enemy clone other than the two named bullets is taken to come from the
                // turret.
                string firePoint = shell.name == "EnemyBullet(Clone)" ? "TankFirePoint" : shell.name == "EnemyPlaneBullet(Clone)" ? "EnemyPlaneFirePoint" : "TurretFirePoint";
                Assert.Equal(At(firePoint), shell.transform.position);
            }
        }
        foreach (var shells in seen.GroupBy(s => s.Key.name))
        {
            List<float> times = shells.Select(s => s.Value).ToList();
            Assert.True(times.Count >= 3, shells.Key);
            // Successive shots of each kind are 0.5 to 0.54 seconds apart, and each kind must fire
            // at least three times.
            Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, .5f, .54f));
        }
        // Exactly three kinds of enemy shell must have appeared.
        Assert.Equal(3, seen.Keys.Select(s => s.name).Distinct().Count());
    }

    /// <summary>Moves the plane onto a shell in flight, and lets the frame run.</summary>
    private static GameObject TakeHit(string shell)
    {
        GameObject s = Find(shell);
        // Placing the plane on the shell makes their box colliders overlap, so the frame that
        // follows registers the hit.
        Plane.transform.position = s.transform.position;
        Game.Do("wait 0.02");
        return s;
    }

    [Fact]
    public void EnemyShellsHitThePlaneEachItsOwnWay()
    {
        GameObject plane = Level();
        var health = plane.GetComponent<PlayerHealth>();
        GameObject tankShell = TakeHit("EnemyBullet(Clone)");
        // A tank shell costs 40 health, from 100 to 60. After the hit its velocity is (±10, 10),
        // with the sign of x following the tank's facing.
        Assert.Equal(60f, health.health);
        Assert.True(Find("PlayerExplosion").GetComponent<ParticleSystem>().isPlaying);
        Vector2 v = tankShell.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal((Find("Tank").GetComponent<Tank1MovementScript>().facingRight ? 10f : -10f, 10f), (v.x, v.y));

        // An enemy plane shell costs 10 health and flies on at -10 on x.
        Assert.Equal(-10f, TakeHit("EnemyPlaneBullet(Clone)").GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(50f, health.health);
        Assert.True(plane.GetComponent<ParticleSystem>().isPlaying);

        v = TakeHit("EnemyTorrentBullet(Clone)").GetComponent<Rigidbody2D>().velocity;
        // A turret shell costs 40 health, leaving 10, and its velocity becomes (10, 10).
        Assert.Equal((10f, 10f, 10f), (health.health, v.x, v.y));
        // Within 0.6 seconds the plane is gone and one of the three hearts has been removed.
        Game.Do("wait 0.6");
        Assert.True(plane == null);
        Assert.Equal(2, new[] { "Heart1", "Heart2", "Heart3" }.Count(h => Find(h) != null));
    }

    [Fact]
    public void TankShellFlyingOnAfterTheTankIsGoneKeepsItsCourseAndExpires()
    {
        Load("Scene0_1");
        Game.Do("wait 0.6");
        GameObject shell = Find("EnemyBullet(Clone)");
        // The tank is destroyed while its shell is in flight. The shell must then raise no printed
        // exception and keep its velocity unchanged before it expires.
        UnityEngine.Object.Destroy(Find("Tank"));
        Game.Do("wait 0.02");
        Vector2 v = shell.GetComponent<Rigidbody2D>().velocity;
        Assert.DoesNotContain("Exception", Capture(() => Game.Do("wait 0.1")));
        Assert.Equal((v.x, v.y), (shell.GetComponent<Rigidbody2D>().velocity.x, shell.GetComponent<Rigidbody2D>().velocity.y));
        Game.Do("wait 1");
        Assert.Equal(0, Count("EnemyBullet(Clone)"));
    }

    [Fact]
    public void TouchingTheGroundCostsTenOnce()
    {
        GameObject plane = Level();
        // Placed low and pushed down, the plane touches the ground. Half a second of contact costs
        // 10 health in total, not 10 per frame.
        plane.transform.position = new Vector3(20f, 1.5f);
        Game.Do("stick 0 -1");
        Game.Do("wait 0.5");
        Assert.Equal(90f, plane.GetComponent<PlayerHealth>().health);
        Assert.True(Find("GridCollisionParticle").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void FuelDropsEverySecondAndAFullPickupRefillsForPoints()
    {
        var health = Level().GetComponent<PlayerHealth>();
        // Fuel still reads 100 at 0.9 seconds and drops by 5 shortly after one second, then by 5
        // each further second.
        Game.Do("wait 0.9");
        Assert.Equal(100f, health.fuel);
        Game.Do("wait 0.2");
        Assert.Equal(95f, health.fuel);
        Game.Do("wait 1");
        Assert.Equal(90f, health.fuel);

        // Flying into the pickup refills fuel to 100, adds 10 points and removes the pickup. A
        // burst appears at (8, 3).
        Plane.transform.position = new Vector3(7.5f, 3f);
        Game.Do("wait 0.02");
        Assert.Equal(100f, health.fuel);
        Assert.Equal("10", Find("Score").GetComponent<Text>().text);
        Assert.Null(Find("Fuel"));
        Assert.Equal(new Vector3(8f, 3f), At("Burst(Clone)"));
    }

    [Fact]
    public void APartialPickupAddsItsAmountWithNoCap()
    {
        var health = Level().GetComponent<PlayerHealth>();
        Find("Fuel").GetComponent<FuelScript>().isFullReload = false;
        health.fuel = 95f;
        Plane.transform.position = new Vector3(7.5f, 3f);
        Game.Do("wait 0.02");
        // With full reload off, the pickup adds its amount: 95 becomes 105, above 100, since no
        // cap applies.
        Assert.Equal(105f, health.fuel);
    }

    [Fact]
    public void BarsFollowHealthAndFuelAndTurnRedBelowThirty()
    {
        var health = Level().GetComponent<PlayerHealth>();
        Image sprite = Find("HealthBar").transform.Find("Bar").Find("BarSprite").GetComponent<Image>();
        (health.health, health.fuel) = (30f, 40f);
        Game.Do("wait 0.02");
        // Both bars scale to their stat divided by 100. The health sprite stays white at 30 and
        // turns red at 29.
        Assert.Equal((.3f, .4f), (Bar("HealthBar"), Bar("EnergyBar")));
        Assert.Equal(Color.white, sprite.color);
        health.health = 29f;
        Game.Do("wait 0.02");
        Assert.Equal(Color.red, sprite.color);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EachLossTakesALifeAndAHeartUntilNoneAreLeft(bool byFuel)
    {
        Level();
        // Each loss, whether health or fuel hits zero, removes the plane and heart number "life"
        // (3, then 2, then 1). Lives drop by one, the GM sound plays and the camera loses its
        // target.
        for (int life = 3; life >= 1; life--)
        {
            if (byFuel) Plane.GetComponent<PlayerHealth>().fuel = 0f;
            else Plane.GetComponent<PlayerHealth>().health = 0f;
            Game.Do("wait 0.02");
            Assert.Null(Plane);
            Assert.Null(Find("Heart" + life));
            Assert.Equal(life - 1, GameMaster.gm.lives);
            Assert.True(Find("GM").GetComponent<AudioSource>().isPlaying);
            Assert.True(Camera.main.GetComponent<CameraScript>().targetTransform == null);
            Game.Do("wait 1.5");
            // After 1.5 seconds a new plane appears only while lives remain; after the third loss
            // none comes back.
            Assert.Equal(life > 1, Plane != null);
        }
    }

    [Fact]
    public void AClickAfterARespawnFiresOnceFromTheLivePlane()
    {
        GameObject plane = Level();
        // The plane dies away from the spawn point. A bullet near the spawn's 0.6 therefore proves
        // the click fired only from the respawned plane.
        plane.transform.position = new Vector3(5f, 3f);
        plane.GetComponent<PlayerHealth>().health = 0f;
        Game.Do("wait 1.6");
        Game.Do("click btnShoot");
        Assert.Equal(1, Count("Bullet(Clone)"));
        // The expected x adds 20/60 to 0.6, the 20 being the bullet speed asserted in the shooting
        // test.
        Near(new Vector3(.6f + 20f / 60f, 3f), At("Bullet(Clone)"));
    }

    [Theory]
    [InlineData("Scene0_1", "Scene0_2")]
    [InlineData("Scene0_2", "Scene0_3")]
    [InlineData("Scene0_3", "Scene0_4")]
    [InlineData("Scene0_4", "Scene0_5")]
    [InlineData("Scene0_5", "Menu")]
    [InlineData("Scene0_6", "Scene0_6")]
    public void LevelEndShowsWellDoneThenLoadsTheNextSceneOfTheChain(string scene, string next)
    {
        // Sending the plane to LevelEnd shows WellDone. The scene is still the same after 2.92
        // seconds and is the next one in the chain 0.2 seconds later.
        Level(scene).transform.position = At("LevelEnd");
        Game.Do("wait 0.02");
        Assert.NotNull(Find("WellDone"));
        Game.Do("wait 2.9");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Game.Do("wait 0.2");
        Assert.Equal(next, SceneManager.GetActiveScene().name);
        // WellDone is expected afterwards only when the chain leads back to the same scene.
        Assert.Equal(scene == next, Find("WellDone") != null);
    }

    [Fact]
    public void ThePlayerInTheMenuFacesTheTiltAndMovesWithItInWorldSpace()
    {
        Load("Menu");
        Transform player = Find("Player").transform;
        Game.Do("stick 0.5 0");
        Vector3 start = player.position;
        Game.Do("wait 1");
        // In the menu, a tilt of 0.5 moves the player 4 units along world x in one second. Its up
        // axis turns to point right, toward the tilt.
        Near(start + new Vector3(4f, 0f), player.position);
        Near(Vector3.right, player.rotation * Vector3.up);
    }

    [Fact]
    public void ASceneTheHostDoesNotHoldIsRefusedWithAnError()
    {
        Load("Menu");
        // The refusal message names the scene. The menu stays active with its objects intact.
        Assert.Contains("Scene0_9", Capture(() => SceneManager.LoadScene("Scene0_9")));
        Game.Do("wait 0.02");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("Player"));
    }
}
