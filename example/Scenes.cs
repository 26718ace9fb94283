/*
 * Builds the two scenes in code and registers their builders under names that Engine.Load looks
 * up. Make, Collider and Text are the helpers that give every builder named, tagged and parented
 * objects with colliders or text. BuildEntry makes a ground, a physics-driven player with camera,
 * and a trigger portal. BuildCastle first makes prefabs through Engine.Prefab, in an order that
 * lets later prefabs reference earlier ones. It then builds the input action asset, the managers,
 * the grid plots and the hands, and wires their references to each other as inspector fields
 * would. inputActions is shared with Program, which looks up actions in it for the press, release
 * and value commands.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// The two scenes, made in code as their scene files would make them, with the prefabs that they
/// instantiate. No art: plain objects stand for meshes, materials and sounds.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Assigned in BuildCastle; until the castle is first built it is null, and Program's action
    /// lookups give null.
    /// </summary>
    public static InputActionAsset inputActions;

    public static void Register()
    {
        // The builders run inside Engine.Load while loading is set, so components added in them
        // are woken only once the whole scene exists.
        Engine.scenes["Entry"] = BuildEntry;
        Engine.scenes["Castle"] = BuildCastle;
    }

    /// <summary>
    /// The parent is set before localPosition, so position is an offset from the parent, or a world
    /// position when parent is null.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = position;
        return o;
    }

    /// <summary>
    /// Generic so the caller gets the concrete collider back and can set its size, center or
    /// radius.
    /// </summary>
    static T Collider<T>(GameObject o, bool isTrigger) where T : Collider, new()
    {
        var c = o.AddComponent<T>();
        c.isTrigger = isTrigger;
        return c;
    }

    /// <summary>
    /// Text objects sit at their parent's origin; only the text differs.
    /// </summary>
    static TMP_Text Text(string name, GameObject parent = null, string text = "")
    {
        var t = Make(name, Vector3.zero, parent).AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// An 80 by 80 box one unit thick whose centre is half a unit down, so it spans y from -1 to 0
    /// and its top face is the floor at y = 0.
    /// </summary>
    static GameObject Ground()
    {
        var ground = Make("Ground", Vector3.zero);
        var box = Collider<BoxCollider>(ground, false);
        box.size = new Vector3(80, 1, 80);
        box.center = new Vector3(0, -0.5f, 0);
        return ground;
    }

    static void BuildEntry()
    {
        Ground();
        // Tagged "Player"; the sphere collider is raised half a unit above the player's origin.
        var player = Make("Player", Vector3.zero, null, "Player");
        player.AddComponent<Rigidbody>();
        Collider<SphereCollider>(player, false).center = new Vector3(0, 0.5f, 0);
        player.AddComponent<FirstPersonMovement>();
        // Engine.Set reaches Jump's groundCheck field even if it is private; the GroundCheck child
        // sits at the player's origin.
        Engine.Set(player.AddComponent<Jump>(), "groundCheck", Make("GroundCheck", Vector3.zero, player).AddComponent<GroundCheck>());
        // A child 1.6 units up tagged MainCamera; FirstPersonLook gets the player's transform as
        // its character.
        var head = Make("Camera", new Vector3(0, 1.6f, 0), player, "MainCamera");
        head.AddComponent<Camera>();
        Engine.Set(head.AddComponent<FirstPersonLook>(), "character", player.transform);
        head.AddComponent<Zoom>();

        // The trigger box is 3 by 2 by 1 around (0, 1, 6), so it covers x from -1.5 to 1.5, y from
        // 0 to 2 and z from 5.5 to 6.5.
        var portal = Make("Entry", new Vector3(0, 1, 6));
        Collider<BoxCollider>(portal, true).size = new Vector3(3, 2, 1);
        portal.AddComponent<Entry>();
    }

    /// <summary>
    /// Every tower is tagged "tower" and carries its cost on a Tower component; the other tower
    /// parts are added by the callers.
    /// </summary>
    static GameObject Tower(string name, int cost)
    {
        var tower = Make(name, Vector3.zero, null, "tower");
        tower.AddComponent<Tower>().cost = cost;
        return tower;
    }

    // An archer-style tower: it fires the shot prefab at the oldest enemy within 8 units.
    static GameObject ShotTower(string name, int cost, GameObject shot)
    {
        // The trigger sphere's radius of 8 sets the reach, and FireSpot is a child 3 units above
        // the tower.
        var tower = Tower(name, cost);
        var archerTower = tower.AddComponent<ArcherTower>();
        archerTower.archerPrefab = shot;
        archerTower.timeBetweenFiring = 0.5f;
        archerTower.fireSpot = Make("FireSpot", new Vector3(0, 3, 0), tower);
        Collider<SphereCollider>(tower, true).radius = 8;
        return tower;
    }

    /// <summary>
    /// The Archer script is stored disabled; Engine.Clone copies every field, the enabled flag
    /// included, so each instantiated arrow also starts disabled.
    /// </summary>
    static GameObject Arrow(string name, int damage)
    {
        var arrow = Make(name, Vector3.zero);
        var archer = arrow.AddComponent<Archer>();
        archer.fireSpeed = 20;
        archer.damage = damage;
        archer.enabled = false;
        Collider<SphereCollider>(arrow, true).radius = 0.3f;
        return arrow;
    }

    /// <summary>
    /// Prefabs come first and in dependency order: the coin before the enemy, arrows before their
    /// towers, and the strong archer tower before the archer tower that upgrades into it. As
    /// prefabs they stay out of Engine.objects, so Look doesn't list them.
    /// </summary>
    static void BuildCastle()
    {
        var coin = Engine.Prefab(() =>
        {
            var c = Make("Coin", Vector3.zero);
            c.AddComponent<Coin>();
            Collider<SphereCollider>(c, true);
            return c;
        });
        // An enemy has 10 health, deals 10 damage, drops the coin prefab and moves at speed 2. Its
        // solid body sphere is centred 1 unit up with radius 0.75, and its health bar is a child
        // 2.2 units up.
        var enemyPrefab = Engine.Prefab(() =>
        {
            var e = Make("Enemy", Vector3.zero, null, "enemy");
            var enemyObject = e.AddComponent<Enemy_Object>();
            enemyObject.damage = 10;
            enemyObject.health = 10;
            enemyObject.coin = coin;
            e.AddComponent<Enemy_Movements>().speed = 2;
            var body = Collider<SphereCollider>(e, false);
            body.center = new Vector3(0, 1, 0);
            body.radius = 0.75f;
            var bar = Make("HealthBar", new Vector3(0, 2.2f, 0), e);
            enemyObject.healthBar = bar.AddComponent<Slider>();
            bar.AddComponent<FollowCamera>();
            return e;
        });
        // The two arrows differ only in name and damage, 5 against 10.
        var arrow = Engine.Prefab(() => Arrow("Arrow", 5));
        var strongArrow = Engine.Prefab(() => Arrow("StrongArrow", 10));
        var strongArcherTower = Engine.Prefab(() => ShotTower("StrongArcherTower", 20, strongArrow));
        // The towerUpgrader on the cost-10 archer tower points at the cost-20 strong archer tower
        // prefab.
        var archerTower = Engine.Prefab(() =>
        {
            var t = ShotTower("ArcherTower", 10, arrow);
            t.AddComponent<towerUpgrader>().higherlevelTower = strongArcherTower;
            return t;
        });
        // Stored inactive; as clones copy every field, instantiated explosions start inactive too.
        var explosion = Engine.Prefab(() =>
        {
            var x = Make("Explosion", Vector3.zero);
            x.SetActive(false);
            return x;
        });
        // Tagged "bullet", with damage 10 and range 3, a Rigidbody and a solid 0.3 sphere, unlike
        // the trigger arrows.
        var cannonBall = Engine.Prefab(() =>
        {
            var b = Make("CannonBall", Vector3.zero, null, "bullet");
            var ball = b.AddComponent<CannonBall>();
            ball.explosionEffectPrefab = explosion;
            ball.damage = 10;
            ball.range = 3;
            b.AddComponent<Rigidbody>();
            Collider<SphereCollider>(b, false).radius = 0.3f;
            return b;
        });
        // Costs 15; its muzzle is 3 units up and its trigger sphere reaches 10 units.
        var cannonTower = Engine.Prefab(() =>
        {
            var t = Tower("CannonTower", 15);
            var cannon = t.AddComponent<CannonTower>();
            cannon.cannonBallPrefab = cannonBall;
            cannon.cannonMuzzle = Make("Muzzle", new Vector3(0, 3, 0), t).transform;
            Collider<SphereCollider>(t, true).radius = 10;
            return t;
        });
        // Damage 3, speed 10 and a slowFactor of 0.4, with a trigger sphere and no Rigidbody.
        var mageShot = Engine.Prefab(() =>
        {
            var s = Make("MageShot", Vector3.zero);
            var bullet = s.AddComponent<Bullet2>();
            bullet.fireSpeed = 10;
            bullet.damage = 3;
            bullet.slowFactor = 0.4f;
            Collider<SphereCollider>(s, true).radius = 0.3f;
            return s;
        });
        var mageTower = Engine.Prefab(() => ShotTower("MageTower", 15, mageShot));
        // Costs 10 with produceRate 5. The coin prefab is placed at two child points one unit up
        // and one unit to either side on x.
        var goldMine = Engine.Prefab(() =>
        {
            var m = Tower("GoldMine", 10);
            var mine = m.AddComponent<GoldMine>();
            mine.produceRate = 5;
            mine.goldPrefab = coin;
            mine.coinLocation = new[] { Make("CoinLocation1", new Vector3(1, 1, 0), m).transform, Make("CoinLocation2", new Vector3(-1, 1, 0), m).transform };
            mine.VFX = Make("VFX", Vector3.zero, m);
            return m;
        });

        // These maps and action names are what Program addresses, e.g. "press XRI LeftHand/Menu"
        // or "value XRI RightHand/Destroy 1".
        inputActions = new InputActionAsset();
        var left = inputActions.AddActionMap("XRI LeftHand");
        left.AddAction("Menu");
        var right = inputActions.AddActionMap("XRI RightHand");
        right.AddAction("Build");
        right.AddAction("EnableDestroy");
        right.AddAction("Destroy");

        Ground();
        var coinManagerObject = Make("CoinManager", Vector3.zero);
        var coinManager = coinManagerObject.AddComponent<CoinManager>();
        coinManager.startRoundCoins = new List<int> { 20, 10 };
        coinManager.coinUINumber = Text("GoldText", coinManagerObject);

        var roundManagerObject = Make("RoundManager", Vector3.zero);
        var roundManager = roundManagerObject.AddComponent<RoundManager>();
        // The coin and round managers hold each other, so both links are set here.
        coinManager.roundManager = roundManager;
        roundManager.coinManager = coinManager;
        roundManager.timeBetweenRounds = new float[] { 5, 5 };
        var round1 = Make("Round1", Vector3.zero, roundManagerObject).AddComponent<Round>();
        // Round 1 sends 2 enemies 1 s apart, then 3 enemies 2 s apart; round 2 sends 4 enemies 1.5
        // s apart.
        round1.enemies = new List<Enemy> { new Enemy { prefab = enemyPrefab, numEnemies = 2, spawnInterval = 1 }, new Enemy { prefab = enemyPrefab, numEnemies = 3, spawnInterval = 2 } };
        var round2 = Make("Round2", Vector3.zero, roundManagerObject).AddComponent<Round>();
        round2.enemies = new List<Enemy> { new Enemy { prefab = enemyPrefab, numEnemies = 4, spawnInterval = 1.5f } };
        roundManager.rounds = new List<Round> { round1, round2 };
        roundManager.roundNumberUI = Text("RoundText", roundManagerObject);
        roundManager.countDownUI = Text("CountDownText", roundManagerObject);
        // The CountDown component sits on the countdown text object and points back at that same
        // text.
        roundManager.countDownUI.gameObject.AddComponent<CountDown>().countDownUI = roundManager.countDownUI;
        // The round note and the game-over canvas start inactive, and the loss and win texts are
        // also inactive inside that hidden canvas.
        roundManager.noteCanvas = Make("RoundNote", Vector3.zero, roundManagerObject);
        roundManager.noteCanvas.AddComponent<Canvas>();
        roundManager.noteCanvas.SetActive(false);
        roundManager.note = Text("RoundNoteText", roundManager.noteCanvas);
        roundManager.gameOverCanvas = Make("GameOverCanvas", Vector3.zero, roundManagerObject);
        roundManager.gameOverCanvas.AddComponent<Canvas>();
        roundManager.gameOver = Text("Loss", roundManager.gameOverCanvas, "The heart is destroyed").gameObject;
        roundManager.gameWin = Text("Win", roundManager.gameOverCanvas, "You win!").gameObject;
        roundManager.gameOver.SetActive(false);
        roundManager.gameWin.SetActive(false);
        roundManager.gameOverCanvas.SetActive(false);

        var spawnerObject = Make("EnemySpawner", Vector3.zero);
        var spawner = spawnerObject.AddComponent<EnemySpawner>();
        spawner.spawnoffset = 1;
        // Enemies start at x = -20 and pass waypoints at the origin and at x = 20, where the heart
        // stands.
        spawner.spawnPoint = Make("SpawnPoint", new Vector3(-20, 0, 0)).transform;
        spawner.waypoints = new[] { Make("Waypoint1", Vector3.zero).transform, Make("Waypoint2", new Vector3(20, 0, 0)).transform };
        roundManager.enemySpawner = spawner;

        // The heart sits on the last waypoint with 60 health and a range of 2.
        var heartObject = Make("Heart", new Vector3(20, 0, 0));
        var heart = heartObject.AddComponent<Heart>();
        heart.health = 60;
        heart.range = 2;
        var heartBar = Make("HeartBar", new Vector3(0, 3, 0), heartObject);
        var slider = heartBar.AddComponent<Slider>();
        // Max and value both start at the heart's 60 health, so the bar starts full.
        slider.maxValue = heart.health;
        slider.value = heart.health;
        // Engine.Set is used because healthbar and roundManager may be private on Heart.
        Engine.Set(heart, "healthbar", heartBar.AddComponent<Healthbar>());
        Engine.Set(heart, "roundManager", roundManager);

        // Four solid 3 by 0.2 by 3 plots tagged towerGrid at x = -9, -3, 3 and 9 (for i = 1, -15 +
        // 6 gives -9), at height 0.1 and z = -3. Their Renderers let Look print a colour for each.
        for (int i = 1; i <= 4; i++)
        {
            var grid = Make("Grid" + i, new Vector3(-15 + 6 * i, 0.1f, -3), null, "towerGrid");
            Collider<BoxCollider>(grid, false).size = new Vector3(3, 0.2f, 3);
            grid.AddComponent<Renderer>();
        }

        // A fixed camera behind the plots, with no movement scripts.
        Make("Camera", new Vector3(0, 1.7f, -8), null, "MainCamera").AddComponent<Camera>();

        // The left hand's 0.3 trigger sphere carries Coincatch, with an AudioSource as its sound.
        // Pinch and Grip are added to the left map here, so they too can be pressed by name.
        var leftHand = Make("LeftHand", new Vector3(-0.3f, 1.2f, -7.5f));
        Collider<SphereCollider>(leftHand, true).radius = 0.3f;
        leftHand.AddComponent<Coincatch>().collectSound = leftHand.AddComponent<AudioSource>();
        var hand = leftHand.AddComponent<HandAnimatorController>();
        hand.pinchAnimationAction = new InputActionProperty(left.AddAction("Pinch"));
        hand.gripAnimationAction = new InputActionProperty(left.AddAction("Grip"));
        hand.handAnimator = leftHand.AddComponent<Animator>();

        // RightHand is the object Program's aim command rotates. Its invalid-line gradient is set
        // to the same white, opaque keys as the manager's initialLineColor.
        var rightHand = Make("RightHand", new Vector3(0.3f, 1.2f, -7.5f));
        var lineVisual = rightHand.AddComponent<XRInteractorLineVisual>();
        var white = new[] { new GradientColorKey { color = Color.white } };
        var opaque = new[] { new GradientAlphaKey { alpha = 1 } };
        lineVisual.invalidColorGradient.SetKeys(white, opaque);

        // The menu canvas is a child of LeftHand. Button index i picks towerPrefabs[i], so 0 to 3
        // are archer, cannon, mage and gold mine.
        var menuObject = Make("HandMenu", Vector3.zero, leftHand);
        menuObject.AddComponent<Canvas>();
        var menu = menuObject.AddComponent<handMenu>();
        menu.inputActions = inputActions;
        var selection = Make("TowerSelection", Vector3.zero).AddComponent<towerSelection>();
        selection.towerPrefabs = new List<GameObject> { archerTower, cannonTower, mageTower, goldMine };
        string[] buttons = { "ArcherButton", "CannonButton", "MageButton", "GoldButton" };
        for (int i = 0; i < buttons.Length; i++)
        {
            var button = Make(buttons[i], Vector3.zero, menuObject).AddComponent<towerButtons>();
            button.towerIndex = i;
            button.towerSelection = selection;
        }

        // The gold note starts hidden; towerManager and NoteManager both hold it.
        var goldNote = Make("GoldNote", Vector3.zero);
        goldNote.AddComponent<Canvas>();
        var goldNoteText = Text("GoldNoteText", goldNote);
        goldNote.SetActive(false);

        var managerObject = Make("TowerManager", Vector3.zero);
        var manager = managerObject.AddComponent<towerManager>();
        manager.towerSelection = selection;
        manager.coinManager = coinManager;
        // The ray interactor is added to RightHand, not to the TowerManager object.
        manager.rayInteractor = rightHand.AddComponent<XRRayInteractor>();
        manager.lineVisual = lineVisual;
        manager.initialLineColor = new Gradient();
        manager.initialLineColor.SetKeys(white, opaque);
        manager.inputActions = inputActions;
        manager.constructionSound = managerObject.AddComponent<AudioSource>();
        manager.goldNoteCanvas = goldNote;
        manager.note = goldNoteText;
        // Disabled while the scene is still loading, so on wake it gets Awake but no OnEnable, and
        // no Start or Update until something enables it.
        manager.enabled = false;
        menu.towerManager = manager;

        Make("EventSystem", Vector3.zero).AddComponent<EventSystem>();

        // NoteManager shares the round note canvas and the gold note with the managers that show
        // them.
        var notes = Make("NoteManager", Vector3.zero).AddComponent<NoteManager>();
        notes.noteCanvas = roundManager.noteCanvas;
        notes.goldNoteCanvas = goldNote;

        // The start note is hidden at first and holds the instruction text; StartHandMenu gets the
        // hand menu canvas and this note.
        var startNote = Make("StartNote", Vector3.zero);
        startNote.AddComponent<Canvas>();
        startNote.SetActive(false);
        var start = Make("StartHandMenu", Vector3.zero).AddComponent<StartHandMenu>();
        start.handMenuCanvas = menuObject;
        start.noteCanvas = startNote;
        start.note = Text("StartNoteText", startNote, "Press the menu button on the left hand to open the tower menu");
    }
}
