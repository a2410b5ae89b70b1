/*
 * Checks the single current mission, a collect or run target, together with MissionSystem's stage
 * missions: progress during a run, rewards, stage levels, and saving across restarts. Start either
 * wipes storage and passes through Intro, or restarts on kept storage. It then clears the static
 * stage list and rebuilds it from storage through the private InitSystem before the main scene
 * loads. Stage and Types alias MissionSystem.Mission and MissionSystem.Types, while the plain
 * Mission is the current-mission class.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Stage = MissionSystem.Mission;
using Types = MissionSystem.Types;

public class MissionTests
{
    /// <summary>Main at launch as a new process would start it: the stage missions built anew from storage (fresh or kept).</summary>
    static GameController Start(bool fresh)
    {
        // Intro first, so the engine's own once-per-process run is behind us.
        if (fresh) { TestScene.Fresh(); Host.LoadScene("Intro"); } else Host.Restart();
        Stage.missions.Clear();
        typeof(Stage).GetMethod("InitSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        TestScene.Load();
        return GameController.instance;
    }

    static string Text(Transform t, string path) { return t.Find(path).GetComponent<Text>().text; }

    [Fact]
    public void CurrentMissionCompletesDuringRunAndIsSaved()
    {
        Random.InitState(1);
        var g = Start(true);
        var m = g.currentMission;
        // On fresh storage the first target is 100 for collect and 1000 for run.
        bool collect = m.GetMissionType() == MissionType.Collect;
        int target = m.GetNumericIndicator();
        Assert.Equal(collect ? 100 : 1000, target);
        Assert.Equal(0, m.GetProgress());
        TestScene.Go();
        // Setting progress one below the target lets the run finish the mission. The loop waits up
        // to 600 frames for a new current mission.
        m.progress = target - 1;
        for (int i = 0; i < 600 && g.currentMission == m; i++) Host.Step();
        Assert.NotSame(m, g.currentMission);
        // The prize is 0.75 of the target, so 75 for collect 100 or 750 for run 1000, and the
        // notification shows the same number.
        int prize = Mathf.RoundToInt(target * 0.75f);
        Assert.True(g.coins.getValue >= prize);
        Assert.Equal(prize.ToString(), Text(Object.FindObjectOfType<MissionNotification>().transform, "Prize"));
        Assert.Equal(target, PlayerPrefs.GetInt(collect ? "MISSION_COLLECT" : "MISSION_RUN"));
        var next = g.currentMission;
        // The finished type's next target doubles, to 200 or 2000. The other type keeps its first
        // value of 100 or 1000.
        Assert.Equal(next.GetMissionType() == MissionType.Collect ? (collect ? 200 : 100) : (collect ? 1000 : 2000), next.GetNumericIndicator());

        // Restart: the mission comes back; the launch screen clears its progress.
        g = Start(false);
        Assert.Equal(next.GetMissionType(), g.currentMission.GetMissionType());
        Assert.Equal(next.GetNumericIndicator(), g.currentMission.GetNumericIndicator());
        Assert.Equal(0, g.currentMission.GetProgress());
    }

    [Fact]
    public void StageMissionWindowCollectsRewardAndSurvivesRestart()
    {
        Random.InitState(1);
        var g = Start(true);
        var badge = Object.FindObjectOfType<MissionButtonControl>().transform.Find("RewardsIcon").gameObject;
        Assert.False(badge.activeSelf);
        // Crash progress starts at 99, so the crash that ends the run brings it to 100, reaching
        // level 1 with a reward of 1000.
        Stage.SetMissionProgress(Types.GetCrash, 99);
        TestScene.Go();
        for (int i = 0; i < 3000 && !GameManager.instance.GameOver; i++) Host.Step();
        Assert.True(GameManager.instance.GameOver);
        var crash = Stage.GetMission(Types.GetCrash);
        Assert.Equal(1, crash.level);
        Assert.Equal(1000, crash.currentReward);
        int total = Stage.GetMission(Types.RunDistanceTotal).progress;
        Assert.True(total > 0);

        g = Start(false);
        badge = Object.FindObjectOfType<MissionButtonControl>().transform.Find("RewardsIcon").gameObject;
        Assert.True(badge.activeSelf);
        Assert.Equal(total, Stage.GetMission(Types.RunDistanceTotal).progress);
        var ui = Object.FindObjectOfType<CanvasUI>();
        ui.OnMissionButtonPressed();
        Host.Run(1f);
        // With level 1 reached, the screen shows 1 of 24 stages passed over 8 mission rows. The
        // crash row's next target is 500, with progress 100/500, reward 1000 and one filled
        // segment.
        Assert.EndsWith(" 1 / 24", GameObject.Find("Canvas/MissionsUI/Passed").GetComponent<Text>().text);
        var rows = Object.FindObjectsOfType<MissionItemUI>();
        Assert.Equal(8, rows.Length);
        var row = System.Array.Find(rows, r => Text(r.transform, "Name") == Stage.GetMission(Types.GetCrash).info.name).transform;
        Assert.Contains("500", Text(row, "Description"));
        Assert.Equal("100/500", Text(row, "ProgressText"));
        Assert.Equal("1000", Text(row, "RewardIcon/Reward"));
        Assert.Equal(1, row.Find("Stages").GetComponent<SegmentProgressBarController>().amount);
        var button = row.Find("GetPrizeButton").gameObject;
        Assert.True(button.activeSelf);

        int coins = g.coins.getValue;
        // Collecting adds 1000 coins and hides the button, and going back clears the badge. A
        // later restart keeps the coins and the level, with no rewards left.
        row.GetComponent<MissionItemUI>().OnGetPrizeButtonPressed();
        Assert.Equal(coins + 1000, g.coins.getValue);
        Assert.False(button.activeSelf);
        ui.OnBackButtonPressed();
        Host.Step();
        Assert.False(badge.activeSelf);

        g = Start(false);
        Assert.Equal(coins + 1000, g.coins.getValue);
        Assert.Equal(1, Stage.GetMission(Types.GetCrash).level);
        Assert.False(Stage.hasRewards);
    }

    [Fact]
    public void StageLevelsUpOncePerSetAndPinsAtLastStage()
    {
        Start(true);
        var m = Stage.GetMission(Types.RunDistance);
        // The first stage target is 15000, and a single set of 40000 raises only one level. Below
        // the last stage the normalized progress is not clamped.
        m.progress = 40000;
        Assert.Equal(1, m.level);
        Assert.Equal(40000f / 15000f, m.normalizedProgress);
        m.progress = 40000;
        m.progress = 40000;
        // Two more sets reach level 3. The rewards 1000 + 5000 + 10000 add up to the current
        // reward of 16000.
        Assert.Equal(3, m.level);
        Assert.Equal(16000, m.currentReward);
        Assert.Equal(new List<int> { 1000, 5000, 10000 }, m.currentRewardCollection);
        Assert.Equal(0, m.reward);
        // Past the last stage, progress stops at 30000, the normalized value is 1 and the
        // description shows the completion text.
        m.progress = 99999;
        Assert.Equal(30000, m.progress);
        Assert.Equal(1f, m.normalizedProgress);
        Assert.Equal(3, Stage.missonsPassed);
        Assert.Equal(Localization.LocalizationManager.GetText("MISSION_COMPLETE"), m.description);

        // 50 giving 0.5 implies a first Jump target of 100 with level still 0.
        Stage.SetMissionProgress(Types.Jump, 50);
        Assert.Equal(0.5f, Stage.GetMission(Types.Jump).normalizedProgress);
        Assert.Equal(0, Stage.GetMission(Types.Jump).level);

        // The collection call returns the last entry. GetCurrentReward returns the 16000 total,
        // and a second call gets 0 because the rewards are used up.
        Assert.Equal(10000, Stage.GetCurrentRewardFromCollection(Types.RunDistance));
        Assert.Equal(16000, Stage.GetCurrentReward(Types.RunDistance));
        Assert.False(Stage.hasRewards);
        Assert.Equal(0, Stage.GetCurrentReward(Types.RunDistance));
    }

    [Theory]
    [InlineData("1000&5000", new[] { 1000, 5000 })]
    [InlineData("1000&x&&5000", new[] { 1000, 5000 })]
    [InlineData("x&y", new int[0])]
    [InlineData("", new int[0])]
    public void RewardCollectionParsesAndSkipsDamagedPieces(string stored, int[] expected)
    {
        TestScene.Fresh();
        // Round-trips the clean list first, then writes the raw string straight into the mission's
        // stored key. Empty or non-numeric pieces between '&' separators are skipped.
        Stage.SaveMissionCurrentRewardCollection(Types.OpenCase, new List<int>(expected));
        Assert.Equal(expected, Stage.LoadMissionCurrentRewardCollection(Types.OpenCase));
        SPlayerPrefs.SetString("ps7sDtVdWZN1iWtgpjdotjFSxXkEDTa9t6MnlXPYyGrwON2guVfMKAx8kLd9OpenCase", stored);
        Assert.Equal(expected, Stage.LoadMissionCurrentRewardCollection(Types.OpenCase));
    }

    [Fact]
    public void CurrentMissionAdvancesOnlyInLivePlayByModifiedCount()
    {
        var g = Start(true);
        var collect = new Mission(MissionType.Collect, 1000, 0);
        g.currentMission = collect;
        // Coins gained before the run starts do not count.
        g.UpdateCoins(3, true);
        Assert.Equal(0, collect.GetProgress());
        TestScene.Go();
        collect.progress = 0;
        // With both modifiers on, these 4 coins are expected to add 13 to the collect mission.
        g.modifier = g.dailyModifer = true;
        g.UpdateCoins(3, true);
        g.UpdateCoins(1, false);
        Assert.Equal(13, collect.GetProgress());
        var run = new Mission(MissionType.Run, 1000, 0);
        g.currentMission = run;
        // A run mission ignores coins and counts only distance.
        g.UpdateCoins(5, false);
        g.UpdateDistance(4);
        Assert.Equal(4, run.GetProgress());
        int completed = 0;
        UnityEngine.Events.UnityAction<int> count = prize => completed++;
        GameController.OnMissionCompleted.AddListener(count);
        // Going from 19 to 20 of 20 must raise OnMissionCompleted exactly once.
        g.currentMission = new Mission(MissionType.Collect, 20, 19);
        g.UpdateCoins(1, false);
        GameController.OnMissionCompleted.RemoveListener(count);
        Assert.Equal(1, completed); // raised once
        // After game over, neither distance nor coins advance either mission.
        GameManager.instance.GameOver = true;
        g.UpdateDistance(4);
        Assert.Equal(4, run.GetProgress());
        g.currentMission = collect;
        g.UpdateCoins(5, false);
        Assert.Equal(13, collect.GetProgress());
    }

    [Fact]
    public void MissionSavesLoadsAndGeneratesNextTargets()
    {
        TestScene.Fresh();
        SaveLoadData.SaveMission(new Mission(MissionType.Run, 3000, 250));
        var loaded = SaveLoadData.LoadMission();
        Assert.Equal(MissionType.Run, loaded.GetMissionType());
        Assert.Equal(3000, loaded.GetNumericIndicator());
        Assert.Equal(250, loaded.GetProgress());

        // With stored targets of 300 and 400 the loaded mission and every generated one are
        // expected to aim one step higher, 400 or 5000, with progress 0. Both types must show up
        // across the 20 draws.
        PlayerPrefs.SetInt("MISSION_COLLECT", 300);
        PlayerPrefs.SetInt("MISSION_RUN", 4000);
        PlayerPrefs.SetString("mission", "7|1|1|");
        Random.InitState(3);
        var seen = new HashSet<MissionType>();
        for (int i = 0; i < 20; i++)
        {
            var m = i == 0 ? SaveLoadData.LoadMission() : GenerateMissions.Generate();
            seen.Add(m.GetMissionType());
            Assert.Equal(m.GetMissionType() == MissionType.Collect ? 400 : 5000, m.GetNumericIndicator());
            Assert.Equal(0, m.GetProgress());
        }
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void StageProgressBetweenStagesIsSavedEvery15Seconds()
    {
        Start(true);
        // Progress set between stages is not saved at once, but it is stored after 15.1 s.
        Stage.SetMissionProgress(Types.RunDistanceTotal, 1200);
        Assert.Equal(0, Stage.LoadMissionProgress(Types.RunDistanceTotal));
        Host.Run(15.1f);
        Assert.Equal(1200, Stage.LoadMissionProgress(Types.RunDistanceTotal));
    }
}
