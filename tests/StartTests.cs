/*
 * Checks the timed intro sequence into Main, and that progress saved during play comes back after
 * a restart, with defaults when nothing is saved. Time advances only through Host.Run and
 * Host.Step, so the assertions are tied to the logo durations and to the frame on which Main
 * becomes active.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 and 2: the intro into Main, and the saved progress that comes back at start.</summary>
public class StartTests
{
    /// <summary>
    /// Used as the sign that Main is active: the intro has no GameManager.
    /// </summary>
    static bool InMain => Object.FindObjectOfType<GameManager>() != null;
    /// <summary>
    /// Alpha of a logo image under the intro canvas: 1 while shown, 0 while hidden.
    /// </summary>
    static float Alpha(string logo) => GameObject.Find("Canvas/" + logo).GetComponent<Image>().color.a;

    /// <summary>
    /// Press and release at the same point with one frame between them, making a full tap.
    /// </summary>
    static void Tap()
    {
        Host.SetPointer(new Vector3(540, 960, 0), true);
        Host.Step();
        Host.SetPointer(new Vector3(540, 960, 0), false);
    }

    [Fact]
    public void IntroShowsEachLogoItsTimeThenActivatesMain()
    {
        TestScene.Fresh();
        Host.LoadScene("Intro");
        Host.Run(0.5f); // two logos of 1 s each, one at a time
        Assert.Equal(new[] { 1f, 0f }, new[] { Alpha("StudioLogo"), Alpha("PublisherLogo") });
        Host.Run(1f);
        Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("StudioLogo"), Alpha("PublisherLogo") });
        // At 1.9 s Main is not active yet; by 2.1 s it is, because the two 1 s logos end at 2 s.
        Host.Run(0.4f);
        Assert.False(InMain);
        Host.Run(0.2f);
        Assert.True(InMain);
        Assert.Null(Object.FindObjectOfType<IntroLogoController>());
        Assert.Equal(GameState.LaunchState, GameManager.instance.state);

        // A tap skips the first logo; the second still stays its full time.
        TestScene.Fresh();
        Host.LoadScene("Intro");
        // After three frames the first logo is showing, so the tap skips it.
        Host.Step(3);
        Tap();
        // 0.9 s after the tap Main is still not active; by 1.1 s it is, because the second logo
        // keeps its full second.
        Host.Run(0.9f);
        Assert.False(InMain);
        Host.Run(0.2f);
        Assert.True(InMain);
    }

    [Fact]
    public void SavedProgressComesBackAfterRestartAndDefaultsApplyWhenNothingSaved()
    {
        TestScene.Launch();
        var gc = GameController.instance;
        Assert.Equal(3, gc.key.getValue);
        Assert.Equal(0, gc.coins.getValue);
        Assert.Equal(new[] { 5f, 5f, 5f }, new[] { gc.t_magnet.maxTime, gc.t_modifier.maxTime, gc.t_shield.maxTime });
        Assert.True(GameManager.instance.isMusicEnabled && GameManager.instance.isSoundsEnabled);

        // The three upgrades cost 1000 + 3000 + 1000 = 5000, leaving the 100 checked after
        // restart.
        gc.UpdateCoins(5100, false);
        Assert.True(gc.UpdgradeModifer()); // 1000: modifier 10 s
        Assert.True(gc.UpdgradeModifer()); // 3000: 15 s
        Assert.True(gc.UpdgradeShield());  // 1000: shield 10 s
        gc.UpdateKeys(2);
        gc.UpdateShields(4);
        gc.UpdateCases(1);
        SaveLoadData.SaveMaxDistance(321.4f);
        SaveLoadData.SaveDailyModifer(true);
        gc.currentMission = new Mission(MissionType.Run, 2000, 0);
        // Turns music off while sounds stay on, so the restart can tell the two saved flags apart.
        GameManager.instance.TogglMusic();

        TestScene.Restart();
        gc = GameController.instance;
        Assert.Equal(100, gc.coins.getValue);
        Assert.Equal(5, gc.key.getValue);
        Assert.Equal(4, gc.shields.getValue);
        Assert.Equal(1, gc.cases.getValue);
        Assert.Equal(321, Mathf.RoundToInt(gc.maxDistance.getValue));
        // The launch screen shows the saved counters at once.
        Assert.Equal("4", GameObject.Find("Shields").GetComponentInChildren<Text>().text);
        Assert.Equal("321", GameObject.Find("BestDistance").GetComponentInChildren<Text>().text);
        Assert.True(gc.dailyModifer);
        Assert.Equal(new[] { 5f, 15f, 10f }, new[] { gc.t_magnet.maxTime, gc.t_modifier.maxTime, gc.t_shield.maxTime });
        Assert.Equal(MissionType.Run, gc.currentMission.GetMissionType());
        Assert.Equal(2000, gc.currentMission.GetNumericIndicator());
        Assert.False(GameManager.instance.isMusicEnabled);
        Assert.True(GameManager.instance.isSoundsEnabled);
        // The saved music setting disables the audio source on load.
        Assert.False(Object.FindObjectOfType<AudioSourceController>().getAudioSource.enabled);

        // Loading Main again: the scene's own singletons destroy themselves, the kept ones stay.
        var manager = GameManager.instance;
        TestScene.Load();
        Host.Step();
        // Exactly one of each remains after the reload.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Single(Object.FindObjectsOfType<GameController>());
        Assert.Same(manager, Object.FindObjectOfType<GameManager>());
        Assert.Same(gc, Object.FindObjectOfType<GameController>());
    }
}
