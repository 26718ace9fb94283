/*
 * Plays the game's scenes end to end: each test loads a scene with Engine.Load, drives it with the
 * text commands that Program.Command takes, steps frames, and then checks objects found by name,
 * the text of TMP_Text labels and lines written to the console. The constructor captures console
 * output so that Printed can count Debug.Log lines, registers the scenes and clears held axes,
 * because Input is static and outlives a test. For the same reason, and because Console.SetOut is
 * process-wide, the assembly attribute runs the tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.Interaction.Toolkit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, played through the start's own scenes and commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives everything written to Console during this test; the stub's Debug.Log writes there,
    /// so Printed can count log lines.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // xUnit builds a new instance for each test, so every test starts with an empty log.
        Console.SetOut(log);
        Scenes.Register();
        // Held axes live in a static dictionary that Input.EndFrame does not clear, so an axis set
        // in one test would otherwise carry into the next.
        Input.axes.Clear();
    }

    /// <summary>
    /// Commands run in order through Program.Command; every test's timing comes from its wait
    /// commands.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    // Runs the frames until the condition holds, a minute at most.
    static void Until(Func<bool> condition)
    {
        // If the condition never holds, the loop just stops after 3000 steps without failing, so
        // the assertion after the call is what reports it.
        for (int i = 0; i < 3000 && !condition(); i++) Engine.Step();
    }

    /// <summary>
    /// Opens the hand menu, picks the tower's button and aims at the square, then waits 0.1 s so
    /// that the square is highlighted before Build is pressed; as the building test shows, a square
    /// that is not highlighted builds nothing.
    /// </summary>
    static void Build(string button, string grid) =>
        Play("wait 0.1", "press XRI LeftHand/Menu", "select " + button, "aim " + grid, "wait 0.1", "press XRI RightHand/Build");

    /// <summary>
    /// Gives null when no object has the name, which the Assert.Null checks rely on; Get and Text
    /// throw on a missing name instead.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static string Text(string name) => Get<TMP_Text>(name).text;
    static GameObject[] Enemies() => Engine.objects.Where(o => o.CompareTag("enemy")).ToArray();
    /// <summary>
    /// Instantiated copies carry a (Clone) suffix, so this counts every coin currently in the
    /// scene.
    /// </summary>
    static int Coins() => Engine.objects.Count(o => o.name == "Coin(Clone)");
    /// <summary>
    /// Trim drops the carriage return left by splitting on newline alone, so whole lines compare
    /// equal under either line ending.
    /// </summary>
    int Printed(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    static void KillEnemies()
    {
        // 100 damage is far above the 10 health an enemy starts with here, as the cannon test's
        // untouched target shows, so one call kills each enemy.
        foreach (var enemy in Enemies()) enemy.GetComponent<Enemy_Object>().gotDamage(100);
    }

    [Fact]
    public void RoundsCountDownPayTheirGoldSpawnTheirGroupsAndEndInAWin()
    {
        Engine.Load("Castle");
        // A wave entry with no prefab yet spawns nothing and is logged without a name.
        Get<Round>("Round2").enemies.Insert(0, new Enemy());
        // One second in, the countdown reads 4s, so it runs from five seconds; the player starts
        // with 20 gold.
        Play("wait 1");
        Assert.Equal(("1", "4s", "20"), (Text("RoundText"), Text("CountDownText"), Text("GoldText")));
        Play("wait 4.5");
        Assert.Equal("Start!", Text("CountDownText"));
        // Each second every living enemy is killed; the loop stops once the round label moves past
        // 1, or after 20 tries.
        for (int i = 0; i < 20 && Text("RoundText") == "1"; i++)
        {
            Play("wait 1");
            KillEnemies();
        }
        // Each group logs its start exactly once, even though its spawning spans many frames.
        Assert.Equal((1, 1), (Printed("Start spawn [2] enemy (Enemy)"), Printed("Start spawn [3] enemy (Enemy)")));
        // By the time round 2 shows, gold has gone from 20 to 30.
        Assert.Equal(("2", "30"), (Text("RoundText"), Text("GoldText")));
        for (int i = 0; i < 20 && !Find("Win").activeInHierarchy; i++)
        {
            Play("wait 1");
            KillEnemies();
        }
        // Round 2 logs the inserted empty entry as well as its own group, and after its last enemy
        // dies Win appears while Loss stays inactive.
        Assert.Equal((1, 1), (Printed("Start spawn [0] enemy ()"), Printed("Start spawn [4] enemy (Enemy)")));
        Assert.True(Find("Win").activeInHierarchy);
        Assert.False(Find("Loss").activeSelf);
        Play("wait 5");
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void EachGroupSpawnsAtItsOwnInterval()
    {
        Engine.Load("Castle");
        // Sampling on the half second keeps every check half a second away from a spawn: enemies
        // appear at 6 and 7 s, then at 9, 11 and 13 s, which gives the counts 0, 1, 2, 2, 3, 3 and
        // 4 read from 5.5 to 11.5 s.
        Play("wait 5.5");
        // Two enemies 1 s apart from 6 s, then three 2 s apart.
        foreach (int count in new[] { 0, 1, 2, 2, 3, 3, 4 })
        {
            Assert.Equal(count, Enemies().Length);
            Play("wait 1");
        }
    }

    [Fact]
    public void EnemiesWalkToTheHeartWhichLosesTheirDamageUntilTheGameIsLost()
    {
        Engine.Load("Castle");
        // Within 35 s the five round 1 enemies each take 10 from the heart, leaving the bar at 10;
        // Until then runs on until a further enemy brings both health and bar to 0.
        Play("wait 35");
        Assert.Equal(5, Printed("Reduce [-10]"));
        Assert.Equal(10, Get<Slider>("HeartBar").value);
        Until(() => Find("Loss").activeInHierarchy);
        Assert.Equal((0, 0), (Get<Heart>("Heart").health, Get<Slider>("HeartBar").value));
        Play("wait 5");
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void ArcherTowerKillsTheEnemiesInRangeAndEachKillDropsOneCoin()
    {
        Engine.Load("Castle");
        Build("ArcherButton", "Grid2");
        // With the archer on Grid2, no enemy reaches the heart, each of round 1's five kills
        // leaves one coin, and round 2 has begun within 20 s.
        Play("wait 20");
        Assert.Equal(0, Printed("Reduce [-10]"));
        Assert.Equal(5, Coins());
        Assert.Equal("2", Text("RoundText"));
    }

    [Fact]
    public void CannonTowerLeadsAMovingEnemyAndItsBlastHitsEveryEnemyInRange()
    {
        Engine.Load("Castle");
        Build("CannonButton", "Grid2");
        Until(() => Find("CannonBall(Clone)"));
        var cannon = Get<CannonTower>("CannonTower(Clone)");
        // Speed 2 leads by twice the speed along the enemy's forward, here +x.
        Assert.InRange(cannon.targetPosition.x - Enemies()[0].transform.position.x, 3.5f, 4.5f);
        // The ball leaves with an upward speed above 5, so it flies in an arc rather than a flat
        // line.
        Assert.True(Get<Rigidbody>("CannonBall(Clone)").velocity.y > 5);

        // A second check: three copies of round 1's first enemy at x 0, 1.5 and 12 on z 10, with a
        // ball dropped from 3 units above x 0.5.
        var enemy = Get<Round>("Round1").enemies[0].prefab;
        var targets = new[] { 0f, 1.5f, 12f }.Select(x => UnityEngine.Object.Instantiate(enemy, new Vector3(x, 0, 10), Quaternion.identity).GetComponent<Enemy_Object>()).ToArray();
        UnityEngine.Object.Instantiate(cannon.cannonBallPrefab, new Vector3(0.5f, 3, 10), Quaternion.identity);
        Play("wait 1");
        // The ball lands 0.5 and 1 unit from the first two, so both die, while the third, 11.5
        // away, keeps its full 10; Max folds any overkill below zero into 0.
        Assert.Equal((0f, 0f, 10f), (Math.Max(targets[0].health, 0), Math.Max(targets[1].health, 0), targets[2].health));
    }

    [Fact]
    public void MageTowerShotDamagesAndSlowsWithoutStacking()
    {
        Engine.Load("Castle");
        Build("MageButton", "Grid2");
        Until(() => Enemies().Length > 0);
        var enemy = Enemies()[0];
        Until(() => enemy.GetComponent<Enemy_Object>().health < 10);
        // The first hit takes health from 10 to 7 and speed from 2 to 1.2, a 40 percent slow.
        Assert.Equal(7, enemy.GetComponent<Enemy_Object>().health);
        Assert.Equal(2 * (1 - 0.4f), enemy.GetComponent<Enemy_Movements>().speed, 3);
        Until(() => enemy.GetComponent<Enemy_Object>().health < 7);
        // After a second hit the speed is still 1.2, not 2 × 0.6 × 0.6 = 0.72, so slows do not
        // compound.
        Assert.Equal(2 * (1 - 0.4f), enemy.GetComponent<Enemy_Movements>().speed, 3);
    }

    [Fact]
    public void CoinsFromKillsAndTheGoldMineFlyToTheHandForOneGoldEach()
    {
        Engine.Load("Castle");
        Build("GoldButton", "Grid1");
        Play("wait 5.5");
        // The mine's two coins stay on the ground, and the count is still 2 at 11.5 s.
        Assert.Equal(2, Coins());
        Play("wait 6");
        Assert.Equal(2, Coins());
        Enemies()[0].GetComponent<Enemy_Object>().gotDamage(100);
        // The kill adds a third coin; once the left hand is moved to (-9, 1, -3), all three reach
        // it within 2 s and gold ends at 13.
        Play("put LeftHand -9 1 -3", "wait 2");
        Assert.Equal((0, "13"), (Coins(), Text("GoldText")));
        Play("wait 5.5");
        // With the hand left in place, two more gold arrive over the next 5.5 s.
        Assert.Equal("15", Text("GoldText"));
    }

    [Fact]
    public void BuildingOpensTheMenuHighlightsAnEmptySquareAndTakesTheCost()
    {
        Engine.Load("Castle");
        Play("wait 0.1", "press XRI LeftHand/Menu", "wait 0.1");
        Assert.True(Get<Canvas>("HandMenu").enabled);
        Assert.False(Find("StartNote").activeSelf);
        Play("select ArcherButton", "aim Grid2", "wait 0.1");
        Assert.Equal(Color.green, Get<Renderer>("Grid2").material.color);
        Play("press XRI RightHand/Build");
        // The archer costs 10 of the starting 20 gold and becomes a child of the square it was
        // built on.
        Assert.Equal("10", Text("GoldText"));
        Assert.Equal("Grid2", Find("ArcherTower(Clone)").transform.parent.gameObject.name);
        // A square with a tower is not highlighted, so another press builds nothing.
        Play("aim Grid2", "wait 0.1", "press XRI RightHand/Build");
        Assert.Equal("10", Text("GoldText"));
        // With 10 gold left the cannon is refused, so it costs more than 10, and the note shows;
        // it is hidden again within 8.1 s.
        Play("select CannonButton", "aim Grid3", "wait 0.1", "press XRI RightHand/Build");
        Assert.Equal((true, "Gold not enough!"), (Find("GoldNote").activeSelf, Text("GoldNoteText")));
        Play("wait 8.1");
        Assert.False(Find("GoldNote").activeSelf);
    }

    [Fact]
    public void DestroyModeTurnsTheRayRedAndRemovesTheTowerOnce()
    {
        Engine.Load("Castle");
        Play("wait 0.1", "press XRI LeftHand/Menu", "press XRI LeftHand/Menu");
        Assert.False(Find("RightHand").activeSelf);
        Build("ArcherButton", "Grid2");
        // Read once before the press: the stub's SetKeys replaces the arrays on this same
        // Gradient, so later reads through it see the new colours.
        var line = Get<XRInteractorLineVisual>("RightHand").invalidColorGradient;
        // Holding EnableDestroy turns the ray's invalid colour and the tower's square red, and
        // releasing it brings the white back.
        Play("press XRI RightHand/EnableDestroy", "wait 0.1");
        Assert.Equal((Color.red, Color.red), (line.colorKeys[0].color, Get<Renderer>("Grid2").material.color));
        Play("press XRI RightHand/Destroy", "wait 0.1");
        Assert.Equal(1, Printed("destroy tower"));
        Assert.Null(Find("ArcherTower(Clone)"));
        Play("release XRI RightHand/EnableDestroy");
        Assert.Equal(Color.white, line.colorKeys[0].color);
    }

    [Fact]
    public void KeyUPutsTheHigherLevelTowerOnTheSameSquare()
    {
        Engine.Load("Castle");
        Build("ArcherButton", "Grid2");
        Play("key U", "wait 0.1");
        Assert.Null(Find("ArcherTower(Clone)"));
        Assert.Equal("Grid2", Find("StrongArcherTower(Clone)").transform.parent.gameObject.name);
    }

    [Fact]
    public void HandAnimatorFollowsTheTriggerAndGripValues()
    {
        Engine.Load("Castle");
        // The Pinch action's value drives the animator's Trigger parameter, and Grip drives Grip.
        Play("value XRI LeftHand/Pinch 0.7", "value XRI LeftHand/Grip 0.3", "wait 0.1");
        var animator = Get<Animator>("LeftHand");
        Assert.Equal((0.7f, 0.3f), (animator.GetFloat("Trigger"), animator.GetFloat("Grip")));
    }

    [Fact]
    public void CharacterWalksForwardAndTurnsWithTheMouse()
    {
        Engine.Load("Entry");
        var player = Find("Player").transform;
        // Walking forward for 0.4 s and then stopping leaves the player about 2 units along +z,
        // near 5 units a second, with no sideways drift.
        Play("axis Vertical 1", "wait 0.4", "axis Vertical 0", "wait 0.1");
        Assert.InRange(player.position.z, 1.5f, 2.5f);
        Assert.InRange(player.position.x, -0.01f, 0.01f);
        // Mouse X turns the character, so the next 0.2 s walk moves it 0.2 to 1 unit along +x, a
        // turn to the right.
        Play("axis Mouse X 3", "wait 0.1", "axis Mouse X 0", "wait 0.5");
        Vector3 before = player.position;
        Play("axis Vertical 1", "wait 0.2", "axis Vertical 0", "wait 0.1");
        Assert.InRange(player.position.x - before.x, 0.2f, 1);
    }

    [Fact]
    public void CharacterJumpsOnlyFromTheGroundAndTheWheelZooms()
    {
        Engine.Load("Entry");
        var player = Find("Player").transform;
        // The second Jump, 0.2 s after the first, comes while the player is in the air; a peak
        // between 0.5 and 1 shows it added nothing, and after 100 more steps the player is back on
        // the ground.
        Play("wait 0.1", "button Jump", "wait 0.2", "button Jump");
        float top = 0;
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            top = Math.Max(top, player.position.y);
        }
        Assert.InRange(top, 0.5f, 1);
        Assert.InRange(player.position.y, -0.01f, 0.01f);
        // Scrolling the wheel narrows the camera's field of view to 51 within one 0.02 s wait.
        Play("scroll 4", "wait 0.02");
        Assert.Equal(51, Get<Camera>("Camera").fieldOfView, 3);
    }

    [Fact]
    public void WalkingIntoThePortalLoadsTheCastle()
    {
        Engine.Load("Entry");
        // Walking forward for 1.5 s reaches the portal, and the Castle scene it loads contains
        // RoundManager.
        Play("axis Vertical 1", "wait 1.5");
        Assert.NotNull(Find("RoundManager"));
    }
}
