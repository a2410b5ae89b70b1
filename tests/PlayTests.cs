/*
 * Plays whole runs in the launched test scene and checks coins and boosters, obstacles, game over,
 * the save-me and game-over popups, and pause. StartRun launches, seeds Random and presses Go,
 * returning the character's transform. Put spawns item prefabs and Obstacle builds trigger boxes
 * carrying an obstacle script, both placed relative to the character's z. The GameController and
 * GameManager singletons are read through gc and gm. Frames advance with Host.Step and Host.Run,
 * and the UI is checked by finding objects by path and reading their Text.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Stage = MissionSystem.Mission;
using Types = MissionSystem.Types;

/// <summary>Jobs 7-10: pickups and boosters, obstacles, game over and continue, pause.</summary>
public class PlayTests
{
    /// <summary>
    /// These are properties, not cached fields, so each use reads the instance current at that
    /// moment, including after a test reloads the scene.
    /// </summary>
    static GameController gc { get { return GameController.instance; } }
    static GameManager gm { get { return GameManager.instance; } }

    /// <summary>Go pressed on the launch screen: the run is on, the character at z 1.7.</summary>
    static Transform StartRun()
    {
        TestScene.Launch();
        // The fixed seed makes random choices in the run repeat between test runs.
        UnityEngine.Random.InitState(5);
        return TestScene.Go();
    }

    static GameObject Put(string item, Transform p, float x, float dz)
    {
        // Loads the prefab at Items/<item>/<item> and places it at height 1 and the given x, dz
        // ahead of the character.
        return (GameObject)Object.Instantiate(Resources.Load<GameObject>("Items/" + item + "/" + item), new Vector3(x, 1, p.position.z + dz), Quaternion.identity);
    }

    /// <summary>An obstacle as the platforms hold them: a trigger box with the script.</summary>
    static T Obstacle<T>(Transform p, float x, float dz) where T : Component
    {
        // T is added at creation and the collider right after, in the same frame and before any
        // physics step, so contacts only start once the box is in place.
        var go = new GameObject("Obstacle", typeof(T));
        go.transform.position = new Vector3(x, 1, p.position.z + dz);
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(1.5f, 2, 1);
        box.isTrigger = true;
        return go.GetComponent<T>();
    }

    /// <summary>
    /// GameObject.Find does not return inactive objects, so a hidden or missing panel makes this
    /// throw rather than return text.
    /// </summary>
    static string Text(string path) { return GameObject.Find(path).GetComponentInChildren<Text>().text; }

    /// <summary>
    /// A private static field, read and set by reflection so the save-me test can choose which ad
    /// path a crash takes.
    /// </summary>
    static readonly FieldInfo vungleShows = typeof(SaveMePopupController).GetField("vungleShowTimes", BindingFlags.NonPublic | BindingFlags.Static);

    [Fact]
    public void Pickups_CountBoostersRunOutAndCountersFollow()
    {
        var p = StartRun();
        // Magnet and modifier timers are cut to 1 s so both run out within this test's 1.1 s.
        gc.t_magnet.SetTime(1);
        gc.t_modifier.SetTime(1);
        var side = Put("Coin", p, -2, 5); // out of the character's reach but within the magnet's
        foreach (var item in new[] { "Modifier", "Magnet", "Shield", "Key", "Chest" })
        {
            // All five items go 1.5 ahead in the middle lane, so they are collected within the
            // first half second.
            Put(item, p, 0, 1.5f);
        }
        // coins counts the Magnet2 objects before the run; the difference afterward is the number
        // taken, and run is the run's total before them.
        int coins = Object.FindObjectsOfType<Magnet2>().Length, run = gc.coinsThisGame.getValue;
        Host.Run(0.5f);
        Assert.True(gc.magnet && gc.modifier && gc.foundCaseInCurrentGame);
        Assert.Equal(new[] { 1, 4, 1 }, new[] { gc.shields.getValue, gc.key.getValue, gc.cases.getValue });
        Assert.True(side == null);
        int taken = coins - Object.FindObjectsOfType<Magnet2>().Length;
        // With the modifier active, each coin taken adds 2: three coins add 6.
        Assert.Equal(run + 2 * taken, gc.coinsThisGame.getValue);
        // The magnet bar's fill is expected to match the remaining magnet time to one decimal.
        Assert.Equal(gc.t_magnet.time, GameObject.Find("Canvas/GameUI/MagnetBar/Fill").GetComponent<Image>().fillAmount, 1);
        Assert.NotNull(GameObject.Find("Canvas/GameUI/ModifierBar"));
        // 0.6 s more passes the 1 s timers, so both boosters are expected off and their bars gone
        // from the UI.
        Host.Run(0.6f);
        Assert.False(gc.magnet || gc.modifier);
        Assert.Null(GameObject.Find("Canvas/GameUI/MagnetBar"));
        Assert.Null(GameObject.Find("Canvas/GameUI/ModifierBar"));
        // Back on the launch screen and in the shop the counters show what was picked up.
        Object.FindObjectOfType<CanvasUI>().OnPauseButtonPressed();
        Host.Step();
        Object.FindObjectOfType<MissionController>().OnLeaveButtonPressed();
        Host.Step(2);
        Assert.Equal("1", Text("Canvas/LaunchUI/Shields"));
        // The label is checked with no frame in between, so UpdateShields is expected to refresh
        // it at once.
        gc.UpdateShields(1);
        Assert.Equal("2", Text("Canvas/LaunchUI/Shields"));
        Object.FindObjectOfType<CanvasUI>().OnShopButtonPressed();
        Host.Step();
        Assert.Equal("4", Text("Canvas/ShopUI/Keys"));
        gc.UpdateCoins(7, false);
        // After adding 7, the shop's coin label is compared with gc.coins without running a frame.
        Assert.Equal(gc.coins.ToString(), Text("Canvas/ShopUI/Coins"));
    }

    [Fact]
    public void Coins_ModifiersMultiplyAndTotalsClampAtZero()
    {
        TestScene.Launch();
        int[] got = new int[4];
        // The bits of i choose the modifiers: bit 0 the run modifier and bit 1 the daily one, so i
        // = 3 has both and 1 coin becomes 4.
        for (int i = 0; i < 4; i++)
        {
            gc.modifier = (i & 1) != 0;
            gc.dailyModifer = (i & 2) != 0;
            int before = gc.coins.getValue;
            gc.UpdateCoins(1, true);
            got[i] = gc.coins.getValue - before;
        }
        Assert.Equal(new[] { 1, 2, 2, 4 }, got);
        // The asserts imply this test starts at 0 coins: 1 + 2 + 2 + 4 and then 3 give 12.
        gc.UpdateCoins(3, false); // modifiers ignored
        Assert.Equal(12, gc.coins.getValue);
        // A large negative amount is expected to clamp both the stored total and this run's total
        // at 0.
        gc.UpdateCoins(-100, false);
        Assert.Equal(0, gc.coins.getValue);
        Assert.Equal(0, gc.coinsThisGame.getValue);
    }

    [Fact]
    public void Enemy_SideHitBouncesAndCostsCoins_HeadOnEndsRun()
    {
        var p = StartRun();
        // Sets this run's coins to exactly 25, whatever was collected before.
        gc.UpdateCoins(25 - gc.coinsThisGame.getValue, false);
        Obstacle<Enemy>(p, 2, 2.5f);
        Host.PressKey(KeyCode.RightArrow);
        Host.Step(7); // hit at x 1.5, before the next coin
        Assert.Equal(22, gc.coinsThisGame.getValue); // 10% of 25 rounded up
        Assert.Equal(1, Handheld.vibrateCount);
        Assert.NotNull(GameObject.Find("CoinHitEffect(Clone)"));
        Host.Run(0.3f);
        Assert.Equal(0f, p.position.x); // back in the lane it came from
        Assert.False(gm.GameOver);

        // A head-on hit in the middle lane ends the run, adds a second vibration and saves the run
        // distance as the best; the two are compared after rounding.
        Obstacle<Enemy>(p, 0, 2);
        Host.Run(0.2f);
        Assert.True(gm.GameOver);
        Assert.Equal(2, Handheld.vibrateCount);
        Assert.Equal(Mathf.RoundToInt(gc.distance.getValue), Mathf.RoundToInt(SaveLoadData.LoadMaxDistance()));
    }

    [Fact]
    public void Shields_AbsorbOrIgnoreHits()
    {
        var p = StartRun();
        gc.UpdateShields(1);
        gc.ActiveShield(); // double tap: spends the stored shield
        // A 5 s modifier shows that the absorbed hit leaves other boosters running.
        gc.t_modifier.Begin(5);
        Obstacle<Enemy>(p, 0, 2);
        Host.Run(0.3f);
        Assert.True(!gm.GameOver && gc.shield && gc.modifier);
        Host.Run(0.4f);
        Assert.False(gc.shield); // ended 0.5 s after the hit

        // Knock-back with a shield: the shield goes, the stock is topped up to one, no knock-back.
        gc.t_shield.Begin(5);
        float z = p.position.z;
        Obstacle<EnemyPlayerKickBack>(p, 0, 2);
        Host.Run(0.3f);
        Assert.False(gc.shield);
        Assert.Equal(1, gc.shields.getValue);
        // z still growing shows that no knock-back was applied.
        Assert.True(p.position.z > z);

        // The constant shield ignores hits: no coins lost, boosters kept, the teleport still moves.
        Host.PressKey(KeyCode.LeftArrow); // the lane without coins
        Host.Run(0.2f);
        // The constant shield is expected to start with 3 s on its timer.
        gc.ActiveShieldCheat();
        Assert.Equal(3f, gc.t_cShield.time, 1);
        gc.UpdateCoins(10, false);
        int coins = gc.coinsThisGame.getValue;
        // Two enemies and a teleporter sit 2, 4 and 6 ahead in the left lanes, and the
        // teleporter's exit is 10 ahead.
        Obstacle<Enemy>(p, -1, 2);
        Obstacle<Enemy>(p, -2, 4);
        var teleporter = Obstacle<EnemyTeleporter>(p, -2, 6);
        teleporter.toTeleport = new GameObject("Exit").transform;
        teleporter.toTeleport.position = new Vector3(-2, 0, p.position.z + 10);
        Host.Run(0.45f);
        Assert.True(!gm.GameOver && gc.modifier);
        Assert.Equal(coins, gc.coinsThisGame.getValue);
        // Ending past the exit's z shows the teleport still happened under the constant shield.
        Assert.True(p.position.z > teleporter.toTeleport.position.z);
    }

    [Fact]
    public void OtherObstacles_KnockBackPushTeleportAndCars()
    {
        var p = StartRun();
        float z = p.position.z;
        Obstacle<EnemyPlayerKickBack>(p, 0, 2);
        Host.Run(0.2f);
        // Expected z is the forward run minus a 15-unit knock-back: 0.2 s at gc.speed forward,
        // less 15, checked to whole units.
        Assert.Equal(z + 0.2f * gc.speed - 15f, p.position.z, 0);

        // Both fields are written right after creation, before any frame runs; the blocker is
        // expected to move the character one lane across to x 2.
        Host.SetField(Obstacle<EnemyBlocker>(p, 0, 2), "hitPalyer", false);
        Host.SetField(Object.FindObjectOfType<EnemyBlocker>(), "offset", 1);
        Host.Run(0.4f);
        Assert.Equal(2f, p.position.x);

        // A car group driving toward the player, and a parked car with a horn.
        var horn = new AudioClip { name = "Horn" };
        var cars = new GameObject("Cars", typeof(AudioSource), typeof(EnemyCarGroup));
        // The group starts 15 ahead and moves backward at speed 5.
        float carsZ = p.position.z + 15;
        cars.transform.position = new Vector3(0, 0, carsZ);
        new GameObject("Car").transform.SetParent(cars.transform, false);
        var group = cars.GetComponent<EnemyCarGroup>();
        Host.SetField(group, "signalClip", horn);
        Host.SetField(group, "axis", Vector3.back);
        Host.SetField(group, "speed", 5f);
        var parked = new GameObject("Car", typeof(CarSignal));
        parked.transform.position = new Vector3(2, 1, p.position.z + 12);
        Host.SetField(parked.GetComponent<CarSignal>(), "signalClip", horn);
        Host.Run(0.7f);
        Assert.Equal(carsZ - 0.7f * 5f, cars.transform.position.z, 0); // 5 a second
        // Each horn is expected to sound exactly once as the player nears within the 0.7 s.
        Assert.Equal(1, cars.GetComponent<AudioSource>().oneShotCount);
        Assert.Equal(1, parked.GetComponent<AudioSource>().oneShotCount);

        var teleporter = Obstacle<EnemyTeleporter>(p, 2, 2);
        teleporter.toTeleport = new GameObject("Exit").transform;
        teleporter.toTeleport.position = new Vector3(-2, 0, 500);
        Host.Run(0.2f);
        // Unlike under the constant shield, landing on the exit at (-2, 0, 500) ends the run here.
        Assert.Equal(new Vector3(-2, 0, 500), p.position);
        Assert.True(gm.GameOver);
    }

    [Fact]
    public void GameOver_SaveMeRunsOut_PopupDoublesCoinsOpensCaseAndReplays()
    {
        var p = StartRun();
        Put("Chest", p, 0, 1.5f);
        Obstacle<Enemy>(p, 0, 3);
        Host.Run(0.3f);
        // The chest 1.5 ahead is collected before the enemy at 3 ends the run.
        Assert.True(gm.GameOver);
        var head = GameObject.Find("DEF-head").transform;
        // The bird effect is expected 0.3 above the DEF-head object.
        Assert.Equal(head.position + Vector3.up * 0.3f, GameObject.Find("BirdEffect(Clone)").transform.position);
        // The popup is absent 0.7 s after the crash and expected by 1 s.
        Host.Run(0.7f);
        Assert.Null(Object.FindObjectOfType<SaveMePopupController>());
        Host.Run(0.2f); // 1 s after the crash
        var saveMe = Object.FindObjectOfType<SaveMePopupController>();
        Host.Run(0.5f);
        Assert.InRange(saveMe.amount, 4.3f, 4.6f); // drains in play time
        Host.SetPointer(new Vector3(10, 10), true); // held outside the dialog: ten times faster
        Host.Run(0.5f);
        Host.SetPointer(new Vector3(10, 10), false);
        // Holding outside for 0.5 s drains the rest, so the save-me popup closes and the game-over
        // popup takes over.
        Assert.Null(Object.FindObjectOfType<SaveMePopupController>());
        var popup = Object.FindObjectOfType<GameOverPopupController>();
        int run = gc.coinsThisGame.getValue;
        Assert.Equal(run.ToString(), Text("Canvas/GameOverPopup/Coins"));
        Assert.Equal(Mathf.FloorToInt(gc.distance.getValue).ToString(), Text("Canvas/GameOverPopup/Distance"));
        // The chest found in the run opens a case, which pays its prize.
        Assert.True(Object.FindObjectOfType<CaseViewController>().isActive);
        Host.Run(1.1f);
        // 1.1 s later, the case has been opened, the found flag cleared and a prize shown.
        Assert.False(gc.foundCaseInCurrentGame);
        Assert.NotEqual(string.Empty, Text("Canvas/CaseView/Prize"));

        // Watching the ad doubles the run's coins and removes its button.
        popup.WatchAdButtonHandler();
        Assert.Equal(2 * run, gc.coinsThisGame.getValue);
        Assert.Null(GameObject.Find("Canvas/GameOverPopup/WatchAdButton"));
        // Play first returns to the launch state, and 0.6 s later a new run is on with a new
        // character; the run counter reads 2 after this second run.
        popup.HandlePlayButton();
        Host.Step(2);
        Assert.Equal(GameState.LaunchState, gm.state);
        Host.Run(0.6f);
        Assert.Equal(GameState.GameState, gm.state);
        Assert.NotNull(Object.FindObjectOfType<PlayerControl>());
        Assert.Equal(2, PlayerPrefs.GetInt("RUN_CNT"));
    }

    [Fact]
    public void GameOver_SetsReachedMissionsAndCountsOneCrash()
    {
        TestScene.Launch();
        var runs = Stage.GetMission(Types.RunDistance);
        var jumps = Stage.GetMission(Types.Jump);
        int crashes = Stage.GetMission(Types.GetCrash).progress, jumped = jumps.progress, target = runs.targetProgress;
        // Distance is set exactly at the run target and jumps one short of theirs.
        gc.distance = new SecureFloat(target);
        gc.jumps = new SecureFloat(jumps.targetProgress - 1);
        // GameOver is set true twice in a row, and the crash mission is expected to count only
        // once.
        gm.GameOver = true;
        gm.GameOver = true;
        Assert.Equal(target, runs.progress);
        Assert.Equal(jumped, jumps.progress); // target not reached this run
        Assert.Equal(crashes + 1, Stage.GetMission(Types.GetCrash).progress);
        // Only a change from false back to true counts another crash.
        gm.GameOver = false;
        gm.GameOver = true;
        Assert.Equal(crashes + 2, Stage.GetMission(Types.GetCrash).progress);
    }

    /// <summary>Crashes and waits for the save-me popup.</summary>
    static SaveMePopupController Crash()
    {
        // Waits 1.05 s, just past the 1 s delay after which the save-me popup appears.
        gm.GameOver = true;
        Host.Run(1.05f);
        return Object.FindObjectOfType<SaveMePopupController>();
    }

    [Fact]
    public void SaveMe_KeyAdsRefusedPurchase_GameOverPopupUseLifeAndShop()
    {
        StartRun();
        var saveMe = Crash();
        // With a key in stock, use-life is expected to leave 2 keys and resume the run under the
        // constant shield.
        Assert.NotNull(GameObject.Find("Canvas/SaveMePopup/Dialog/UseLifeButton"));
        saveMe.OnUseLifeButtonPressed();
        Host.Step();
        Assert.True(!gm.GameOver && gc.constantShield);
        Assert.Equal(2, gc.key.getValue);
        Assert.Null(Object.FindObjectOfType<SaveMePopupController>());

        // No key: the first ad of the game is Vungle's while it has been shown less than twice.
        gc.UpdateKeys(-2);
        // The counter is set to 1, below the limit of two shows.
        vungleShows.SetValue(null, 1);
        Crash();
        Assert.NotNull(GameObject.Find("Canvas/SaveMePopup/Dialog/VideoButton"));
        saveMe.OnUseLifeButtonPressed();
        // 1.7 s after the button, game over still holds with the countdown at "1"; 1.4 s more and
        // the run resumes.
        Host.Run(1.7f);
        Assert.True(gm.GameOver);
        Assert.Equal("1", Text("Canvas/SaveMePopup/Countdown"));
        Host.Run(1.4f);
        Assert.True(!gm.GameOver && gc.constantShield);
        Assert.Null(Object.FindObjectOfType<SaveMePopupController>());

        // Second crash of the game: no ad, the 20-key purchase is refused and the bar runs out.
        Crash();
        Assert.Null(GameObject.Find("Canvas/SaveMePopup/Dialog/VideoButton"));
        saveMe.OnUseLifeButtonPressed();
        Host.Step();
        var popup = Object.FindObjectOfType<GameOverPopupController>();
        popup.OnUseLifeButtonPressed(); // no key: nothing
        Assert.True(gm.GameOver);
        // With one key, the game-over popup's use-life spends it and resumes the run, leaving 0.
        gc.UpdateKeys(1);
        popup.OnUseLifeButtonPressed();
        Host.Step();
        Assert.True(!gm.GameOver && gc.key.getValue == 0);
        Assert.Null(Object.FindObjectOfType<GameOverPopupController>());

        // After two Vungle shows the ad comes from AdColony.
        SaveMePopupController.adUsedThisGame = false;
        Crash().OnUseLifeButtonPressed();
        Host.Run(3.1f);
        Assert.False(gm.GameOver);
        Assert.Equal(2, vungleShows.GetValue(null)); // not Vungle's

        // Shop on the game-over popup reloads Main into the shop.
        Crash().OnUseLifeButtonPressed();
        Host.Step();
        Object.FindObjectOfType<GameOverPopupController>().HandleShopButton();
        Host.Step(2);
        Assert.Equal(GameState.ShoppingState, gm.state);
        Assert.NotNull(GameObject.Find("Canvas/ShopUI"));

        // Into play straight from the shop: leaving (as the game-over popup does) loads Main again.
        var shopCanvas = Object.FindObjectOfType<CanvasUI>();
        gm.ChangeGameState(GameState.GameState);
        gm.SetAllowToLoadLevel();
        Host.Step(2);
        // A different CanvasUI instance shows that Main was loaded again.
        Assert.NotEqual(shopCanvas, Object.FindObjectOfType<CanvasUI>());
    }

    [Fact]
    public void Pause_ShowsMissionResumesAfterCountdownAndLeaves()
    {
        var p = StartRun();
        var ui = Object.FindObjectOfType<CanvasUI>();
        ui.OnPauseButtonPressed();
        Host.Step();
        var mission = gc.currentMission;
        Assert.Equal(GameState.Pause, gm.state);
        // The pause panel mirrors the current mission; the prize is three quarters of the numeric
        // indicator, rounded, so 100 shows 75.
        Assert.Equal(mission.GetMissionType().ToString(), Text("Canvas/PauseUI/Content/MissionTitle"));
        Assert.Equal(mission.GetTask(), Text("Canvas/PauseUI/Content/MissionTask"));
        Assert.Equal("Progress:  " + mission.GetProgress(), Text("Canvas/PauseUI/Content/MissionProgress"));
        Assert.Equal(Mathf.RoundToInt(mission.GetNumericIndicator() * 0.75f).ToString(), Text("Canvas/PauseUI/Content/Prize"));
        // The character is expected to hold its z through 0.5 s of pause.
        float z = p.position.z;
        Host.Run(0.5f);
        Assert.Equal(z, p.position.z, 2);
        // Escape starts a resume countdown: 1.7 s in, it shows "1" and the state is still Pause;
        // 1.4 s more and play resumes.
        Host.PressKey(KeyCode.Escape);
        Host.Run(1.7f);
        Assert.Equal("1", Text("Canvas/PauseUI/Countdown"));
        Assert.Equal(GameState.Pause, gm.state);
        Host.Run(1.4f);
        Assert.Equal(GameState.GameState, gm.state);
        // The pause content is expected to stay active after the resume.
        Assert.True(ui.transform.Find("PauseUI/Content").gameObject.activeSelf);
        Host.Step();
        // One frame after resuming, the character is expected to be more than 0.2 past the paused
        // z.
        Assert.True(p.position.z > z + 0.2f);

        gm.GameOver = true;
        ui.OnPauseButtonPressed(); // ignored after game over
        Assert.Equal(GameState.GameState, gm.state);
        gm.GameOver = false;

        // Leaving from pause loads a new canvas in the launch state with no character in the
        // scene.
        ui.OnPauseButtonPressed();
        Host.Step();
        Object.FindObjectOfType<MissionController>().OnLeaveButtonPressed();
        Host.Step(2);
        Assert.Equal(GameState.LaunchState, gm.state);
        Assert.NotEqual(ui, Object.FindObjectOfType<CanvasUI>());
        Assert.Null(Object.FindObjectOfType<PlayerControl>());
    }
}
