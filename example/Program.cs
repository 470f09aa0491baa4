// The example host: it does Unity's part for the game's scripts. It sets up the scenes and prefabs in
// code, runs 60 frames per second of game time, takes typed commands and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.FormattableString;

public static class Game
{
    /// <summary>
    /// Game time per Step; wait turns seconds into a whole number of frames by it, so wait 2 runs
    /// MathF.Round(2 / (1/60)) = 120 Steps.
    /// </summary>
    public const float Frame = 1f / 60f;
    /// <summary>
    /// Returned as the reply to any line that matches no case, has the wrong word count, or fails
    /// to parse.
    /// </summary>
    public const string Commands = "commands: click NAME | press Fire1 | press Fire2 | hold KEY | release KEY"
        + " (UpArrow, DownArrow, LeftArrow, RightArrow) | stick X Y | wait SECONDS";

    public static void Main()
    {
        // SetUp has to come first: LoadScene needs the scene names it registers, and the prefabs
        // must exist before any level is built.
        SetUp();
        SceneManager.LoadScene("Menu");
        // One frame is run before the first print because Step first loads a scene asked for
        // earlier and then starts its scripts.
        Engine.Step(Frame);
        Console.WriteLine(Screen());
        string line;
        // Stops when a frame has set quit, or when input ends and ReadLine gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Do(line));
    }

    /// <summary>Carries out one command, runs its frames and tells what the screen then shows.</summary>
    public static string Do(string command)
    {
        // Runs of spaces give no empty words. An empty line leaves word empty, FirstOrDefault then
        // gives null, and the default case answers.
        string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each command but wait runs one frame after acting, so the screen it returns already
        // shows the effect.
        float frames = 1f;
        try
        {
            switch (word.FirstOrDefault())
            {
                case "click" when word.Length == 2:
                    // Find sees only active objects with exactly that name; a missing object, or
                    // one without a Button, gives null here.
                    Button button = GameObject.Find(word[1])?.GetComponent<Button>();
                    // Returns before any frame is run, so game time does not move.
                    if (button == null) return "no button " + word[1];
                    button.onClick.Invoke();
                    break;
                case "press" when word.Length == 2:
                    Engine.Press(word[1]);
                    break;
                case "hold" when word.Length == 2:
                case "release" when word.Length == 2:
                    // Key names are parsed case-sensitively from KeyCode: hold UpArrow works, but
                    // hold uparrow throws ArgumentException and gets the command list.
                    Engine.Hold(Enum.Parse<KeyCode>(word[1]), word[0] == "hold");
                    break;
                case "stick" when word.Length == 3:
                    UnityEngine.Object.FindObjectOfType<Joystick>().Tilt(Number(word[1]), Number(word[2]));
                    break;
                case "wait" when word.Length == 2:
                    // Seconds become frames, rounded: wait 0.5 gives 30 and wait 0.005 gives 0. A
                    // negative wait gives a negative count, so in the last two cases the loop
                    // below runs no frame.
                    frames = MathF.Round(Number(word[1]) / Frame);
                    break;
                default:
                    return Commands;
            }
        }
        catch (ArgumentException) { return Commands; }
        catch (FormatException) { return Commands; }
        // Stops as soon as a frame sets quit, and then answers quit instead of a screen.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Step(Frame);
        return Engine.quit ? "quit" : Screen();
    }

    /// <summary>
    /// The invariant culture keeps the dot as the decimal mark whatever the machine's locale. Text
    /// that is not a number throws FormatException, which Do turns into the command list.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static string Screen()
    {
        // Reads the x scale of the named bar's child Bar with two decimals, such as 0.75; a bar
        // that cannot be found shows -.
        string Width(string bar) => GameObject.Find(bar)?.transform.Find("Bar").localScale.x.ToString("0.00", CultureInfo.InvariantCulture) ?? "-";
        // Lists each active object whose Renderer is enabled, with its world position, in the
        // order of Engine.Objects.
        var shown = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Renderer>() is Renderer r && r.enabled)
            .Select(o => Invariant($"{o.name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00})"));
        // One line: scene name, game time, score text, how many of the three hearts Find still
        // sees, both bar widths and whether WellDone is active, then the shown objects after a
        // bar.
        return Invariant($"{SceneManager.GetActiveScene().name} t={Time.time:0.00} score={GameObject.Find("Score")?.GetComponent<Text>().text ?? "-"}")
            + $" hearts={new[] { "Heart1", "Heart2", "Heart3" }.Count(h => GameObject.Find(h) != null)}"
            + $" health={Width("HealthBar")} energy={Width("EnergyBar")} welldone={(GameObject.Find("WellDone") != null ? "yes" : "no")}"
            + " | " + string.Join(", ", shown);
    }

    /// <summary>
    /// The object joins the active scene as it is made; with no parent, the position is in world
    /// space.
    /// </summary>
    private static GameObject Make(string name, float x, float y, params Type[] parts)
    {
        var o = new GameObject(name, parts);
        o.transform.position = new Vector3(x, y);
        return o;
    }

    private static GameObject Child(GameObject parent, string name, float x, float y, params Type[] parts)
    {
        // Made at the origin and placed only after parenting, since the parent setter keeps the
        // world position. Setting localPosition afterwards puts it at x, y relative to the parent,
        // such as FirePoint .6 to the right of the plane.
        GameObject o = Make(name, 0f, 0f, parts);
        o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    private static GameObject Body(string name, float x, float y, float width, float height, params Type[] parts)
    {
        // Every body gets a BoxCollider2D so Physics can test it for overlaps.
        GameObject o = Make(name, x, y, parts.Append(typeof(BoxCollider2D)).ToArray());
        o.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        return o;
    }

    /// <summary>A projectile prefab: a small body with no gravity unless it is given one.</summary>
    private static GameObject Shell(string name, float gravity = 0f)
    {
        GameObject o = Body(name, 0f, 0f, .2f, .2f, typeof(Rigidbody2D), typeof(ParticleSystem), typeof(Renderer));
        // Physics adds gravity times this scale each frame, so 0 keeps a shell on a straight line
        // and the bomb's 1 makes it fall.
        o.GetComponent<Rigidbody2D>().gravityScale = gravity;
        return o;
    }

    private static void AddButton(string name, UnityAction onClick) =>
        Make(name, 0f, 0f, typeof(Button)).GetComponent<Button>().onClick.AddListener(onClick);

    /// <summary>
    /// Kept from SetUp for Level, which wires the burst and the enemy bullets into objects each
    /// time a level scene is built.
    /// </summary>
    private static GameObject burst, enemyBullet, enemyPlaneBullet, enemyTorrentBullet;

    /// <summary>Registers the prefabs and the scenes: Menu, and one level layout for Scene0_1 to Scene0_5.</summary>
    public static void SetUp()
    {
        burst = Make("Burst", 0f, 0f, typeof(ParticleSystem), typeof(Renderer));
        burst.GetComponent<ParticleSystem>().duration = 1f;
        // AddPrefab takes it out of the scene, so it never runs as a live object and is only
        // copied or referenced.
        Engine.AddPrefab(burst);

        GameObject bullet = Shell("Bullet");
        // The script's fields point at the shell's own parts, which Instantiate remaps, so each
        // fired copy moves its own Rigidbody2D and not the prefab's.
        var b = bullet.AddComponent<Bullet>();
        (b.rb, b.dust) = (bullet.GetComponent<Rigidbody2D>(), bullet.GetComponent<ParticleSystem>());
        GameObject bomb = Shell("BulletBomb", 1f);
        var bb = bomb.AddComponent<BulletBombScript>();
        (bb.rb, bb.dust) = (bomb.GetComponent<Rigidbody2D>(), bomb.GetComponent<ParticleSystem>());
        enemyBullet = Shell("EnemyBullet");
        var eb = enemyBullet.AddComponent<EnemyBullet>();
        (eb.rb, eb.dust) = (enemyBullet.GetComponent<Rigidbody2D>(), enemyBullet.GetComponent<ParticleSystem>());
        enemyPlaneBullet = Shell("EnemyPlaneBullet");
        var epb = enemyPlaneBullet.AddComponent<EnemyPlaneBulletScript>();
        (epb.rb, epb.dust) = (enemyPlaneBullet.GetComponent<Rigidbody2D>(), enemyPlaneBullet.GetComponent<ParticleSystem>());
        enemyTorrentBullet = Shell("EnemyTorrentBullet");
        enemyTorrentBullet.AddComponent<EnemyTorrentBullet>().rb = enemyTorrentBullet.GetComponent<Rigidbody2D>();
        // Registering takes these objects out of the scene and makes them loadable by name, in any
        // letter case.
        foreach (GameObject prefab in new[] { bullet, bomb, enemyBullet, enemyPlaneBullet, enemyTorrentBullet }) Engine.AddPrefab(prefab);

        GameObject plane = Body("Plane", 0f, 0f, 1f, .5f, typeof(Rigidbody2D), typeof(ParticleSystem), typeof(AudioSource),
            typeof(Renderer), typeof(PlayerHealth), typeof(MovementScript), typeof(Weapon));
        // Zero gravity keeps the plane from sinking under Physics' gravity.
        plane.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var move = plane.GetComponent<MovementScript>();
        move.speed = 5f;
        move.dust = Child(plane, "Dust", -.6f, 0f, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // burst is not part of the plane, and neither are the bullet prefabs set below, so every
        // copy of the plane keeps these references to the shared prefabs.
        move.deathEffect = burst.GetComponent<ParticleSystem>();
        var weapon = plane.GetComponent<Weapon>();
        weapon.firePoint = Child(plane, "FirePoint", .6f, 0f).transform;
        (weapon.bulletPrefab, weapon.bulletBombPrefab) = (bullet, bomb);
        // The plane is placed in no scene here; it exists only as a prefab.
        Engine.AddPrefab(plane);

        Engine.AddScene("Menu", Menu);
        // Every load runs its setup again, so each visit builds fresh objects; the five levels
        // Scene0_1 to Scene0_5 share one layout.
        for (int level = 1; level <= 5; level++) Engine.AddScene("Scene0_" + level, Level);
    }

    private static void Menu()
    {
        var switcher = Make("SceneSwitcher", 0f, 0f, typeof(SceneSwitcher)).GetComponent<SceneSwitcher>();
        // All three buttons call methods of the one SceneSwitcher made above.
        AddButton("btnMission", switcher.GotoMissionScene);
        AddButton("btnLevel1", switcher.LoadLevel1);
        AddButton("btnExit", switcher.ExitGame);
        // The menu's player holds the menu's Joystick, which is the one that stick X Y tilts, as
        // FindObjectOfType takes the first live Joystick.
        Make("Player", 0f, 0f, typeof(Renderer), typeof(Player2DExample)).GetComponent<Player2DExample>().joystick =
            Make("Joystick", 0f, 0f, typeof(Joystick)).GetComponent<Joystick>();
    }

    /// <summary>
    /// Left to right: the spawn point, a fuel pickup, a tank patrolling at the foot of the ground's
    /// left edge, an enemy plane, a turret on the ground, and the level end.
    /// </summary>
    public static void Level()
    {
        GameObject camera = Make("Main Camera", 0f, 1f, typeof(Camera), typeof(CameraScript));
        // A new object starts Untagged; FindGameObjectWithTag matches these tag strings exactly.
        camera.tag = "MainCamera";
        // Make sets z to 0, so the position is set again to put the camera at z -10.
        camera.transform.position = new Vector3(0f, 1f, -10f);

        GameObject gmObject = Make("GM", 0f, 0f, typeof(GameMaster), typeof(AudioSource));
        gmObject.tag = "GM";
        var gm = gmObject.GetComponent<GameMaster>();
        gm.scoreText = Make("Score", 0f, 0f, typeof(Text)).GetComponent<Text>();
        gm.spawnPoint = Make("SpawnPoint", 0f, 3f).transform;
        // These plain objects are what GameMaster holds. Screen counts hearts and checks WellDone
        // through Find, which sees only active ones.
        gm.level1 = Make("Level1", 0f, 0f);
        (gm.liveHeart1, gm.liveHeart2, gm.liveHeart3) = (Make("Heart1", 0f, 0f), Make("Heart2", 0f, 0f), Make("Heart3", 0f, 0f));
        gm.wellDone = Make("WellDone", 0f, 0f);
        // Each bar gets a child Bar with a grandchild BarSprite. Screen reads Bar's x scale, which
        // is 1.00 until a script changes it.
        foreach (string name in new[] { "HealthBar", "EnergyBar" })
            Child(Child(Make(name, 0f, 0f, typeof(HealthBar)), "Bar", 0f, 0f), "BarSprite", 0f, 0f, typeof(Image));

        Make("btnShoot", 0f, 0f, typeof(Button));
        Make("btnBomb", 0f, 0f, typeof(Button));
        AddButton("btnMenu", Make("SceneSwitcher", 0f, 0f, typeof(SceneSwitcher)).GetComponent<SceneSwitcher>().GotoMenuScene);
        Make("Joystick", 0f, 0f, typeof(Joystick));
        Make("PlayerExplosion", 0f, 0f, typeof(ParticleSystem));
        Make("GridCollisionParticle", 0f, 0f, typeof(ParticleSystem));
        // A 104 by 10 box centred at (68, -4.5) spans x 16 to 120 and y -9.5 to 0.5, so its top is
        // at 0.5 and its left edge at 16.
        Body("Tilemap", 68f, -4.5f, 104f, 10f, typeof(TilemapScript));
        Body("Fuel", 8f, 3f, 1f, 1f, typeof(Renderer), typeof(FuelScript)).GetComponent<FuelScript>().deathEffect = burst.GetComponent<ParticleSystem>();

        // Append builds a new sequence each time, so this base list stays the same for both the
        // tank and the plane.
        Type[] enemy = { typeof(Renderer), typeof(ParticleSystem), typeof(AudioSource) };
        // Centred at (14, 0), the 1 by 1 tank spans x 13.5 to 14.5, just left of the ground's edge
        // at 16.
        GameObject tank = Body("Tank", 14f, 0f, 1f, 1f, enemy.Append(typeof(Rigidbody2D)).Append(typeof(Tank1MovementScript)).Append(typeof(EnemyWeaponScript)).ToArray());
        tank.tag = "Enemy";
        // With zero gravity, Physics moves it only by its velocity.
        tank.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var tankScript = tank.GetComponent<Tank1MovementScript>();
        (tankScript.explosion, tankScript.deathExplosion) = (tank.GetComponent<ParticleSystem>(), burst.GetComponent<ParticleSystem>());
        (tankScript.hit, tankScript.explosionClip) = (new AudioClip { length = .2f }, new AudioClip { length = 1f });
        // Its fire point sits .6 above its centre.
        var tankWeapon = tank.GetComponent<EnemyWeaponScript>();
        (tankWeapon.firePointEnemy, tankWeapon.bulletPrefabEnemy) = (Child(tank, "TankFirePoint", 0f, .6f).transform, enemyBullet);

        // With no Rigidbody2D, Physics never moves this plane, and it gets OnCollisionEnter2D only
        // from colliders that have a body.
        GameObject enemyPlane = Body("EnemyPlane", 25f, 2f, 1f, 1f, enemy.Append(typeof(Plane1MovementScript)).Append(typeof(EnemyPlaneWeaponScript)).ToArray());
        var planeScript = enemyPlane.GetComponent<Plane1MovementScript>();
        (planeScript.explosion, planeScript.deathExplosion) = (enemyPlane.GetComponent<ParticleSystem>(), burst.GetComponent<ParticleSystem>());
        (planeScript.hit, planeScript.explosionClip) = (new AudioClip { length = .2f }, new AudioClip { length = 1f });
        planeScript.timelimit = .5f;
        // The fire point is .7 to its left, the side the player arrives from.
        var planeWeapon = enemyPlane.GetComponent<EnemyPlaneWeaponScript>();
        (planeWeapon.firePointEnemy, planeWeapon.bulletPrefabEnemy) = (Child(enemyPlane, "EnemyPlaneFirePoint", -.7f, 0f).transform, enemyPlaneBullet);

        // Made with Make, not Body, so the turret has no collider and Physics never sends it
        // collisions.
        GameObject turret = Make("Turret", 35f, 1f, typeof(Renderer), typeof(EnemyTorrentWeaponScript));
        var turretWeapon = turret.GetComponent<EnemyTorrentWeaponScript>();
        (turretWeapon.firePointEnemy, turretWeapon.bulletPrefabEnemy) = (Child(turret, "TurretFirePoint", .5f, .5f).transform, enemyTorrentBullet);

        // It is 1 wide and 10 tall at (50, 3), so it spans y -2 to 8; it shares the WellDone
        // object with GameMaster.
        Body("LevelEnd", 50f, 3f, 1f, 10f, typeof(LevelEndScript)).GetComponent<LevelEndScript>().wellDone = gm.wellDone;
    }
}
