/*
 * Drives the game scenes through the Host helpers to check the character carousel, the ways into a
 * run, running speed and steering, best-distance saving, lane limits with the metro, and platform
 * generation. Launch seeds UnityEngine.Random and then launches the scene. StartRun also presses
 * go and returns the player's transform. Touch, Swipe, Key and Drag each feed one kind of input
 * and step frames. Every test calls Launch or StartRun first, because its assertions read
 * singletons such as GameManager.instance and GameController.instance from the loaded scene. Fixed
 * seeds make random placements and platform order repeat from run to run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 3-6: the launch carousel, starting a run, running and steering, level generation.</summary>
public class LaunchAndRunTests
{
    /// <summary>
    /// Looked up on every access rather than cached, so after TestScene.Restart it finds the
    /// CanvasUI of the current scene.
    /// </summary>
    static CanvasUI Ui => Object.FindObjectOfType<CanvasUI>();

    /// <summary>
    /// Seeding before the launch makes every draw the scene takes from UnityEngine.Random while
    /// starting up repeat for the same seed.
    /// </summary>
    static void Launch(int seed) { Random.InitState(seed); TestScene.Launch(); }

    /// <summary>
    /// The default seed of 1 matches the seed the carousel and go tests use.
    /// </summary>
    static Transform StartRun(int seed = 1)
    {
        Launch(seed);
        return TestScene.Go();
    }

    /// <summary>
    /// Holds a single touch at (500+dx, 900+dy) for exactly one frame and then empties the touch
    /// list, so each phase reaches the game once. Passing taps as 2 makes that frame look like the
    /// second tap of a double tap.
    /// </summary>
    static void Touch(TouchPhase phase, float dx = 0, float dy = 0, int taps = 1)
    {
        Host.SetTouches(new Touch { phase = phase, position = new Vector2(500 + dx, 900 + dy), tapCount = taps });
        Host.Step();
        Host.SetTouches();
    }

    /// <summary>
    /// The Began frame and a Moved frame offset by (dx, dy) form the whole gesture; no Ended phase
    /// is sent.
    /// </summary>
    static void Swipe(float dx, float dy) { Touch(TouchPhase.Began); Touch(TouchPhase.Moved, dx, dy); }

    /// <summary>
    /// The default 0.3 s lets the move the key starts play out, so the position checks that follow
    /// see where it ends.
    /// </summary>
    static void Key(KeyCode key, float seconds = 0.3f) { Host.PressKey(key); Host.Run(seconds); }

    /// <summary>
    /// Calls the tap-to-play button's pointer handlers directly around the pointer moves: press at
    /// (500,900), one held frame at the shifted point, then release and one more frame. In the
    /// carousel a drag of -100 steps to the next character, and in the go theory a 5 px drag counts
    /// as a tap that starts the run.
    /// </summary>
    static void Drag(float dx)
    {
        var tap = Object.FindObjectOfType<TapToPlayButtonController>();
        Vector3 from = new Vector3(500, 900), to = from + new Vector3(dx, 0);
        Host.SetPointer(from, true);
        tap.OnPointerDown();
        Host.SetPointer(to, true);
        Host.Step();
        Host.SetPointer(to, false);
        tap.OnPointerUp();
        Host.Step();
    }

    [Fact]
    public void Carousel_SwipesAndButtonsSelectTheCharacterAtTheNewIndex()
    {
        Launch(1);
        // Checks one selected index everywhere it shows up: the carousel index, the saved
        // CURRENT_CHAR_INDEX pref, the selector's name, the CharName label, and the two marker
        // images, where only the chosen character's sprite carries the "Selected" suffix.
        void Shows(int index, string name)
        {
            Assert.Equal(index, ObjectsMoveView.instance.getCurrentIndex);
            Assert.Equal(index, PlayerPrefs.GetInt("CURRENT_CHAR_INDEX"));
            Assert.Equal(name, Selector.instance.getClearName);
            Assert.Equal(name, GameObject.Find("CharName").GetComponent<Text>().text);
            foreach (var mark in new[] { "Max", "Kristina" })
                Assert.Equal(mark == name ? mark + "Selected" : mark, GameObject.Find(mark).GetComponent<Image>().sprite.name);
        }
        Shows(0, "Max");
        Drag(-100);
        Shows(1, "Kristina");
        // Index 1 is the last character, so neither this second left drag nor the up button moves
        // past it.
        Drag(-100);
        Ui.OnSelectUpButtonPressed();
        Shows(1, "Kristina");
        // A right drag followed by the down button is expected to end at index 0, the first
        // character.
        Drag(100);
        Ui.OnSelectDownButtonPressed();
        Shows(0, "Max");
        // Choosing index 1 directly moves the carousel over time; after 0.5 s the selected object
        // must sit centred at local x 0.
        Ui.OnSelectCharButtonPressed(1);
        Host.Run(0.5f);
        Shows(1, "Kristina");
        Assert.Equal(0f, Selector.instance.selectedObject.transform.localPosition.x);
        // The choice is read back from the saved pref after a restart.
        TestScene.Restart();
        Shows(1, "Kristina");
    }

    [Fact]
    public void Go_AfterTheLoadingBarBuildsTheSelectedCharacterAndStartsTheRun()
    {
        Launch(1);
        // The up button moves the carousel from Max to Kristina, which is why the player built
        // later is b_Kristina.
        Ui.OnSelectUpButtonPressed();
        Ui.OnGoButtonPressed();
        Assert.NotNull(GameObject.Find("LoadingBar"));
        // 1.1 s after the first press the game is still on the launch screen. A second press and a
        // further 1.3 s are what bring the run state.
        Host.Run(1.1f);
        Assert.Equal(GameState.LaunchState, GameManager.instance.state);
        Ui.OnGoButtonPressed();
        Host.Run(1.3f);

        Assert.Equal(GameState.GameState, GameManager.instance.state);
        Assert.False(ObjectsMoveView.instance.gameObject.activeSelf);
        var player = Assert.Single(Object.FindObjectsOfType<PlayerControl>());
        Assert.Equal("b_Kristina(Clone)", player.name);
        Assert.All(new Component[] { player.GetComponent<PlayerRagdollController>(), player.GetComponent<Rigidbody>(), player.GetComponent<SphereCollider>() }, Assert.NotNull);
        // The hips bone must belong to the player's own hierarchy, carry the Player tag and have a
        // trigger box collider.
        var hips = player.GetComponent<UserInteraction>().hips;
        Assert.Equal(player.transform, hips.root);
        Assert.Equal("Player", hips.tag);
        Assert.True(hips.GetComponent<BoxCollider>().isTrigger);
        // The body and the four saved clothes.
        Assert.Equal(5, player.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials.Length);
        Assert.Same(player, Camera.main.GetComponent<CameraFollowPlayer>().player);
        // Once the run has started, the selector reports no selected name, and RUN_CNT counts
        // started runs, so it is 1 after the first.
        Assert.Equal(string.Empty, Selector.instance.GetNameSelected());
        Assert.Equal(1, PlayerPrefs.GetInt("RUN_CNT"));
    }

    [Theory]
    [InlineData("tap")]
    [InlineData("missions")]
    [InlineData("replay")]
    public void Go_AlsoStartsFromATapTheMissingGoAndTheReplay(string from)
    {
        // The replay branch starts and ends one run before replaying, so RUN_CNT reaches 2 there.
        // The replay must also clear the GameOver flag and leave only one PlayerControl behind.
        Launch(1);
        if (from == "tap")
            Drag(5);
        else if (from == "missions")
        {
            Ui.OnMissionButtonPressed();
            Ui.OnMissingGoButtonPressed();
        }
        else
        {
            Ui.OnGoButtonPressed();
            Host.Run(1.3f);
            GameManager.instance.GameOver = true;
            Ui.transform.Find("GameOverPopup").GetComponent<GameOverPopupController>().HandlePlayButton();
        }
        Host.Run(1.3f);
        Assert.Equal(GameState.GameState, GameManager.instance.state);
        Assert.False(GameManager.instance.GameOver);
        Assert.Single(Object.FindObjectsOfType<PlayerControl>());
        Assert.Equal(from == "replay" ? 2 : 1, PlayerPrefs.GetInt("RUN_CNT"));
    }

    [Fact]
    public void Running_MovesAtSpeedCountsDistanceAndSteers()
    {
        var player = StartRun();
        var game = GameController.instance;
        // These values are snapshots taken before one second of running at a start speed of about
        // 17 per second.
        float z = player.position.z, distance = game.distance.getValue, total = game.totalDistance.getValue;
        Host.Run(1f);
        // Covered distance, the run distance and the total distance must all grow by the same
        // 16.9–17.2. On a first run the best equals the current distance, and the Distance label
        // shows the distance rounded to a whole number with "f0".
        Assert.InRange(player.position.z - z, 16.9f, 17.2f);
        Assert.Equal(player.position.z - z, game.distance.getValue - distance, 0.01f);
        Assert.Equal(player.position.z - z, game.totalDistance.getValue - total, 0.01f);
        Assert.Equal(game.distance.getValue, game.maxDistance.getValue, 0.01f);
        Assert.Equal(game.distance.getValue.ToString("f0"), GameObject.Find("Distance").GetComponent<Text>().text);

        Key(KeyCode.LeftArrow);
        Assert.Equal(-2f, player.position.x);
        // Starting from x -2, the two right swipes reach 0 and then 2. The second swipe drifts 20
        // px vertically and must still count as horizontal.
        Swipe(200, 0);
        Swipe(200, 20);
        Host.Run(0.3f);
        Assert.Equal(2f, player.position.x);
        // An up swipe raises the jump counter at once and lifts the player above 0.5 within 0.2 s.
        // A down arrow in mid-air brings the player straight to y 0 and plays the Roll state.
        Swipe(0, 200);
        Assert.Equal(1, Mathf.RoundToInt(game.jumps.getValue));
        Host.Run(0.2f);
        Assert.True(player.position.y > 0.5f);
        Key(KeyCode.DownArrow);
        Assert.Equal(0f, player.position.y);
        Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Roll"));

        game.UpdateShields(2);
        // Two quick mouse drags: a press that became a swipe is not the first tap of a double tap.
        foreach (var dx in new[] { -200f, 200f })
        {
            Host.SetPointer(new Vector3(500, 900), true);
            Host.Step();
            Host.SetPointer(new Vector3(500 + dx, 900), true);
            Host.Step();
            Host.SetPointer(new Vector3(500 + dx, 900), false);
            Host.Step();
        }
        Assert.Equal(2, game.shields.getValue);
        // A single touch with tapCount 2 spends one of the two shields and turns the shield on.
        Touch(TouchPhase.Began, taps: 2);
        Assert.Equal(1, game.shields.getValue);
        Assert.True(game.shield);
    }

    [Fact]
    public void Speed_RisesFrom17ToAtMost30_AndNothingMovesInPauseOrAfterGameOver()
    {
        var player = StartRun();
        var game = GameController.instance;
        // Speed readings would be cut short if the run ended on an obstacle.
        game.constantShield = true; // through any obstacle
        Assert.InRange(game.speed, 17f, 17.01f);
        Host.Run(1f);
        // One second raises the speed from 17 by between 0.025 and 0.04.
        Assert.InRange(game.speed, 17.025f, 17.04f);
        // Starting just under the cap, one more second must stop the speed at exactly 30.
        game.speed = 29.99f;
        Host.Run(1f);
        Assert.Equal(30f, game.speed);

        // Still checks that neither the player's z nor the run distance changes over a full
        // second.
        void Still()
        {
            float z = player.position.z, distance = game.distance.getValue;
            Host.Run(1f);
            Assert.Equal(z, player.position.z);
            Assert.Equal(distance, game.distance.getValue);
        }
        // The first press pauses and the one frame lets the pause take hold. The second press
        // resumes, and then GameOver must also stop movement on its own.
        Ui.OnPauseButtonPressed();
        Host.Step();
        Still();
        Ui.OnPauseButtonPressed();
        GameManager.instance.GameOver = true;
        Host.Step();
        Still();
    }

    [Fact]
    public void BestDistance_IsWrittenAtMostOnceASecond_AndOnlyWhenBeaten()
    {
        StartRun();
        var game = GameController.instance;
        game.constantShield = true;
        float stored = SaveLoadData.LoadMaxDistance();
        int writes = 0;
        // Counts a write only when the stored best changes. Over 150 frames exactly two such
        // writes are expected.
        for (int frame = 0; frame < 150; frame++)
        {
            Host.Step();
            if (SaveLoadData.LoadMaxDistance() != stored)
            {
                writes++;
                stored = SaveLoadData.LoadMaxDistance();
            }
        }
        Assert.Equal(2, writes);
        // Between writes, the best held in memory may run ahead of the stored one by at most about
        // one second of running at 17+ per second, hence the limit of 18.
        Assert.InRange(game.maxDistance.getValue - stored, 0f, 18f);

        // A best of 1000 lies far beyond the current distance. For 1.5 s neither the in-memory
        // best nor the stored one may change.
        game.maxDistance = new SecureFloat(1000f);
        float best = game.maxDistance.getValue;
        Host.Run(1.5f);
        Assert.Equal(best, game.maxDistance.getValue);
        Assert.Equal(stored, SaveLoadData.LoadMaxDistance());
    }

    [Fact]
    public void Lanes_StopAtTheOuterOnes_AndTheMetroLocksThePlayersMoves()
    {
        var player = StartRun();
        foreach (var key in new[] { KeyCode.RightArrow, KeyCode.LeftArrow })
        {
            // Three quick presses in one direction still end on the outer lane, x 2 or -2, never
            // beyond it.
            for (int i = 0; i < 3; i++)
                Key(key, 0.05f);
            Host.Run(0.3f);
            Assert.Equal(key == KeyCode.RightArrow ? 2f : -2f, player.position.x);
        }

        // The metro from the pool between settings, just ahead: entry 4 m, exit 20 m on.
        var metro = Enumerable.Range(0, 100).Select(_ => PlatformSettingStack.GetPlatform()).First(p => p.name == "MetroPlatform");
        Object.Instantiate(metro, new Vector3(0, 0, player.position.z + 12), Quaternion.identity);
        Host.Run(0.5f);
        // Inside the metro, the static allowSideMovement is off and a MetroCamera object exists,
        // so the right arrow leaves the player at -2.
        Assert.False(PlayerControl.allowSideMovement);
        Assert.NotNull(GameObject.Find("MetroCamera"));
        Key(KeyCode.RightArrow, 0.2f);
        Assert.Equal(-2f, player.position.x);
        // A move not made by the player (an obstacle's push) still goes through.
        player.GetComponent<PlayerControl>().SwitchLine(1, false);
        Host.Run(0.6f);
        // Past the metro exit, the player sits at x 0, side movement is back on, the metro camera
        // is gone, and the next right arrow works again.
        Assert.Equal(0f, player.position.x);
        Assert.True(PlayerControl.allowSideMovement);
        Assert.Null(GameObject.Find("MetroCamera"));
        Key(KeyCode.RightArrow, 0.2f);
        Assert.Equal(2f, player.position.x);
    }

    [Fact]
    public void Level_EachTriggerAddsTheNextPlatformOnce_TutorialUntilPassed_PassedGroundGoes()
    {
        StartRun();
        Host.Run(0.5f);
        // The query is lazy and is only read on the next line, 0.5 s into the first run. At that
        // point the platforms with an add-platform trigger are expected to be exactly Start and
        // Tutorial.
        var added = Object.FindObjectsOfType<TriggerAddnewPlatform>().Select(t => t.transform.root.name);
        Assert.Equal(new[] { "StartPlatform", "TutorialPlatform" }, added.OrderBy(n => n));
        // Once passed, StartPlatform is removed and the tutorial is marked passed. Its trigger has
        // then added one new platform at z 49.5.
        Host.Run(1.7f);
        Assert.Null(GameObject.Find("StartPlatform"));
        Assert.True(SaveLoadData.isTutorialPassed);
        var next = Object.FindObjectsOfType<TriggerAddnewPlatform>().Select(t => t.transform.root).Single(p => p.name != "TutorialPlatform");
        Assert.Equal(49.5f, next.position.z);

        // The next start, tutorial passed: the stack gives the first platform.
        TestScene.Restart();
        Ui.OnGoButtonPressed();
        Host.Run(1.8f);
        Assert.Null(GameObject.Find("TutorialPlatform"));
        Assert.Equal(2, Object.FindObjectsOfType<TriggerAddnewPlatform>().Length);
    }

    [Fact]
    public void PlatformChoice_NeverRepeats_LongIdleOnesWin_SettingsTakeTurnsWithThePool()
    {
        Launch(3);
        // Setups builds count setups named prefix+i, each with the given cooldown. Setting wraps
        // them in a PlatformSetting through its private platforms field.
        PlatformSetup[] Setups(string prefix, int count, int cooldown) =>
            Enumerable.Range(0, count).Select(i => new PlatformSetup { platformObject = Host.Prefab(prefix + i), canGeneratedAfterInterations = cooldown }).ToArray();
        PlatformSetting Setting(PlatformSetup[] setups)
        {
            var setting = new PlatformSetting();
            Host.SetField(setting, "platforms", setups);
            return setting;
        }
        // Compares each pick with the one before it, so no platform may follow itself.
        void NoRepeats(List<string> names) => Assert.All(names.Skip(1).Zip(names), p => Assert.NotEqual(p.First, p.Second));

        // A ready platform idle over 10 picks past the chosen one's cooldown (5) takes over;
        // one still cooling down is never picked while another is ready.
        var setups = Setups("s", 6, 5);
        var alone = Setting(setups);
        var picks = Enumerable.Range(0, 300).Select(_ =>
        {
            // Notes which setups report canBeGenerated before each pick. The pick must come from
            // that set whenever the set is not empty.
            var ready = setups.Where(s => s.canBeGenerated).Select(s => s.gameObject.name).ToList();
            string name = alone.GetPlatformInternal().name;
            Assert.True(ready.Count == 0 || ready.Contains(name), name + " picked while cooling down");
            return name;
        }).ToList();
        NoRepeats(picks);
        var last = new Dictionary<string, int>();
        // The loop records each name's last index after the body runs. A first occurrence uses the
        // current index as its default, so its gap is 0. Any later gap between picks of the same
        // platform must be at most 5 + 12 = 17.
        for (int i = 0; i < picks.Count; last[picks[i]] = i++)
            Assert.True(i - last.GetValueOrDefault(picks[i], i) <= 5 + 12, picks[i] + " waited too long");

        // The stack: 7 from a setting, one from the pool, 7 from the next setting...
        var stack = Object.FindObjectOfType<PlatformSettingStack>();
        // Two settings, a and b, and a pool p each get three setups with cooldown 1, and the stack
        // starts from setting index 0.
        Host.SetField(stack, "settings", new[] { Setting(Setups("a", 3, 1)), Setting(Setups("b", 3, 1)) });
        Host.SetField(stack, "platforms", Setups("p", 3, 1));
        Host.SetField(stack, "lastSettingIndex", 0);
        picks = Enumerable.Range(0, 64).Select(_ => PlatformSettingStack.GetPlatform().name).ToList();
        NoRepeats(picks);
        // The expected first letters run a a a a a a a p b b b b b b b p a…: index i is p when i %
        // 8 is 7, otherwise a for i % 16 below 8 and b above.
        Assert.Equal(Enumerable.Range(0, 64).Select(i => i % 8 == 7 ? 'p' : i % 16 < 8 ? 'a' : 'b'), picks.Select(p => p[0]));
    }

    [Fact]
    public void Placers_PutObstaclesInLanes_AndSpawnersDropTheirItems()
    {
        Launch(5);
        // 100 draws are enough to collect each distinct prefab by name. The spawner chance is then
        // set to 100 on the barrier prefab itself, so its copy drops every item.
        var prefabs = Enumerable.Range(0, 100).Select(_ => PlatformSettingStack.GetPlatform()).Distinct().ToDictionary(p => p.name);
        foreach (var spawner in prefabs["BarrierPlatform"].GetComponentsInChildren<MonoBehaviour>().Where(c => c.name.EndsWith("Spawn")))
            Host.SetField(spawner, "probability", 100);
        var barrier = Object.Instantiate(prefabs["BarrierPlatform"]).transform;
        var cars = Enumerable.Range(0, 6).Select(_ => Object.Instantiate(prefabs["CarsPlatform"]).transform).ToList();
        var modules = Enumerable.Range(0, 6).Select(_ => Object.Instantiate(prefabs["ModulesPlatform"]).transform).ToList();
        // One frame lets the placers and spawners on the new copies run. Xs lists each copy's
        // obstacle local x values in sorted order.
        Host.Step();
        var lanes = new[] { -2f, 0f, 2f };
        float[] Xs(Transform t) => t.GetComponentsInChildren<Enemy>().Select(e => e.transform.localPosition.x).OrderBy(x => x).ToArray();

        Assert.Contains(Xs(barrier).Single(), lanes);
        foreach (var item in new[] { "Magnet", "Shield", "Modifier", "Key", "Chest" })
            Assert.Equal(barrier.Find(item + "Spawn").position, GameObject.Find(item + "(Clone)").transform.position);
        // Two side-lane cars, swapped on some platforms.
        Assert.All(cars, c => Assert.Equal(new[] { -2f, 2f }, Xs(c)));
        // Every car platform must have cars at -2 and 2. Its first car's x must differ across the
        // six copies.
        Assert.Equal(2, cars.Select(c => c.GetComponentInChildren<Enemy>().transform.localPosition.x).Distinct().Count());
        // A barrier dropped on a point; three barriers less one with the coin in the gap, or one in a lane.
        var points = modules[0].Cast<Transform>().Where(p => p.name == "BarrierPoint").Select(p => p.position).ToList();
        Assert.Equal(6, Object.FindObjectsOfType<Enemy>().Count(e => e.name == "Barrier(Clone)" && points.Contains(e.transform.position)));
        foreach (var module in modules)
        {
            var gap = module.Find("GapModule");
            var placed = Xs(module);
            // With the gap module active there are two obstacles and the coin sits in the free
            // lane. Otherwise one obstacle stands in a lane.
            Assert.Equal(gap.gameObject.activeSelf ? 2 : 1, placed.Length);
            Assert.All(placed, x => Assert.Contains(x, lanes));
            if (gap.gameObject.activeSelf)
                Assert.Equal(lanes.Except(placed).Single(), gap.Find("Coin").localPosition.x);
        }
    }
}
