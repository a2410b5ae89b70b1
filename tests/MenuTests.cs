/*
 * Checks the launch-screen menus through the Host helpers: settings with saved sound toggles and a
 * language switch, localization file parsing, the rate prompt's timing and odds, sharing and
 * leaderboard reporting, the in-run tutorial, the order in which the back key closes things, and
 * the start banner. Panel, Label and Sprite find children of the CanvasUI by path and read their
 * Text or Image. Until steps frames until a condition holds and fails the test if the limit runs
 * out. Tests that change process-wide state, such as the language, the UI culture or static
 * listeners, restore it in finally blocks so later tests start from English.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 17-22: settings and language, rate prompt, share and leaderboard, tutorial, back key, banner.</summary>
public class MenuTests
{
    static CanvasUI Ui => UnityEngine.Object.FindObjectOfType<CanvasUI>();
    static GameObject Panel(string path) => Ui.transform.Find(path).gameObject;
    static string Label(GameObject panel, string child) => panel.transform.Find(child).GetComponent<Text>().text;
    static string Sprite(Component c, string child) => c.transform.Find(child).GetComponent<Image>().sprite.name;

    /// <summary>
    /// Stops stepping as soon as done is true. After at most frames steps it checks done once more,
    /// and the assert fails the test if it still isn't true.
    /// </summary>
    static void Until(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++) Host.Step();
        Assert.True(done());
    }

    /// <summary>
    /// One frame after the key press lets the game handle the Escape.
    /// </summary>
    static void Escape() { Host.PressKey(KeyCode.Escape); Host.Step(); }

    /// <summary>The prompt's last time is static, so an earlier test's may linger.</summary>
    static void ForgetLastRatePrompt() =>
        typeof(PopupMessageManager).GetField("lastRatePopupMessageTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);

    [Fact]
    public void SettingsToggleSavedSoundsAndLanguageSwitchesLabels()
    {
        TestScene.Launch();
        try
        {
            Ui.OnSettingsButtonPressed();
            Host.Step();
            var settings = UnityEngine.Object.FindObjectOfType<SettingsController>();
            // Switching both off must disable GameManager's audio source, set the listener volume
            // to 0 and swap both toggle sprites to their Off names.
            settings.OnToggleMusicPressed();
            settings.OnToggleSoundsPressed();
            Assert.False(GameManager.instance.source.enabled);
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("MusicOff", Sprite(settings, "Music"));
            Assert.Equal("SoundsOff", Sprite(settings, "Sounds"));
            foreach (var open in new Action[] { settings.OpenPrivacy, settings.OpenTerms, settings.OpenBros, settings.OpenEldaRel, settings.OpenRateLink })
            {
                // Clearing lastUrl before each call keeps an earlier link from passing the check
                // for one that opened nothing.
                Host.lastUrl = null;
                open();
                Assert.StartsWith("http", Host.lastUrl);
            }

            // UI_ChangeLang's GUI button is the bottom 50 px strip; eng -> rus
            var panel = settings.gameObject;
            Assert.Equal("Settings", Label(panel, "Title"));
            Assert.Equal(Application.version, Label(panel, "Version"));
            // A press at (540,25) falls inside that strip.
            Host.SetPointer(new Vector3(540, 25), true);
            Host.Step();
            Assert.Equal("Настройки", Label(panel, "Title"));
            Assert.Equal("Начать игру", Label(panel, "LanguageTest/Start"));
            // Calling the handler directly switches back to English without another press.
            panel.GetComponentInChildren<UIControls.UITest>().OnChangeLangButtonPressed("eng");
            Assert.Equal("Settings", Label(panel, "Title"));
            Assert.Equal("Quit game", Label(panel, "LanguageTest/Quit"));

            // Replacers fill the shop's texts
            Ui.OnShopButtonPressed();
            Ui.OnSelectShopCategoryButtonPressed("stars");
            Host.Step();
            Assert.Equal("8000 stars", Label(Panel("ShopUI"), "starsGroup/HeapOfStars"));
            Assert.Equal("Profit x2", Label(Panel("ShopUI"), "starsGroup/DoubleCoinsBenefit"));
            Ui.OnSelectShopCategoryButtonPressed("boosters");
            Host.Step();
            Assert.Equal("Up to 6000", Panel("ShopUI").GetComponentsInChildren<UpToFix>()[0].GetComponent<Text>().text);

            // After a restart both sound settings must still be off, so they are saved rather than
            // only held in memory.
            TestScene.Restart();
            Ui.OnSettingsButtonPressed();
            Host.Step();
            settings = UnityEngine.Object.FindObjectOfType<SettingsController>();
            Assert.False(GameManager.instance.isMusicEnabled || GameManager.instance.isSoundsEnabled || GameManager.instance.source.enabled);
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("MusicOff", Sprite(settings, "Music"));
            Assert.Equal("SoundsOff", Sprite(settings, "Sounds"));
        }
        finally { LocalizationManager.LoadLocalization("eng"); }
    }

    [Fact]
    public void LocalizationParsesFallsBackAndFollowsSystemLanguage()
    {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", "LocalizationText", "tst.txt");
        var culture = CultureInfo.CurrentUICulture;
        var initialize = typeof(LocalizationManager).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static);
        try
        {
            // The text mixes \r\n and \n endings and includes a line with no '=' and padded key
            // and value. It also repeats key A, with the final line coming after the repeat.
            File.WriteAllText(file, "A=b=c\r\nno pair here\n B = spaced \nA=again\nC=after");
            // A repeated key keeps its last value, and the rest is still read
            LocalizationManager.LoadLocalization("tst");
            Assert.Equal("again", LocalizationManager.GetText("A"));
            Assert.Equal("spaced", LocalizationManager.GetText("B"));
            Assert.Equal("after", LocalizationManager.GetText("C"));
            // START_GAME is not in the test file, but it still returns the English text.
            Assert.Equal("Start game", LocalizationManager.GetText("START_GAME"));
            // Loading a language with no file keeps the table that was already loaded.
            LocalizationManager.LoadLocalization("missing");
            Assert.Equal("again", LocalizationManager.GetText("A"));

            // At start the system language picks the file, English otherwise
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            // Initialize is private and static, so reflection calls it once per culture. ru-RU
            // picks the Russian text, while de-DE gives English.
            initialize.Invoke(null, null);
            Assert.Equal("Начать игру", LocalizationManager.GetText("START_GAME"));
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            initialize.Invoke(null, null);
            Assert.Equal("Start game", LocalizationManager.GetText("START_GAME"));
        }
        finally
        {
            // Deleting the written file and restoring the culture and English keep this test from
            // changing what later tests read.
            File.Delete(file);
            CultureInfo.CurrentUICulture = culture;
            LocalizationManager.LoadLocalization("eng");
        }
    }

    [Fact]
    public void RatePromptOnLaunchScreenUntilDontShow()
    {
        TestScene.Launch();
        ForgetLastRatePrompt();
        var rate = Panel("RateNotification");
        // Waiting 30.5 s clears the 30 s minimum after start. Going into settings and back is what
        // raises the prompt.
        Host.Run(30.5f);
        Ui.OnSettingsButtonPressed();
        UnityEngine.Random.InitState(14); // draws 4 <= 20%
        Ui.OnBackButtonPressed();
        Assert.True(rate.activeSelf);
        // The back key from a menu: the prompt raised on the launch screen stays shown.
        Ui.ShowNotification(false);
        // Another 10.5 s passes after the prompt is hidden, and it must be raised again, this time
        // through the Escape key from the shop.
        Host.Run(10.5f);
        Ui.OnShopButtonPressed();
        UnityEngine.Random.InitState(14);
        Escape();
        Assert.True(rate.activeSelf);

        // After opting out, even a restart, 41 s of waiting and the same seeded roll on the way
        // back from settings must not show the prompt.
        Ui.OnDontShowRatePopupNotification();
        Ui.ShowNotification(false);
        Ui.OpenRateUrl();
        Assert.Contains("play.google.com", Host.lastUrl);
        TestScene.Restart();
        Host.Run(41f);
        Ui.OnSettingsButtonPressed();
        UnityEngine.Random.InitState(14);
        Ui.OnBackButtonPressed();
        Assert.False(Panel("RateNotification").activeSelf);
    }

    [Fact]
    public void RatePromptOddsAndTimeLimits()
    {
        TestScene.Fresh();
        int shown = 0;
        UnityEngine.Events.UnityAction count = () => shown++;
        // Counts raised prompts through the static event. The listener is removed in finally so it
        // does not count for later tests.
        PopupMessageManager.OnRatePopupMessageEvent.AddListener(count);
        try
        {
            // The arguments are the chance in percent, the seconds since start and the seconds
            // since the last prompt. float.MinValue lifts the limit on time since the last prompt.
            PopupMessageManager.RatePopupMessage(100, 30, float.MinValue);
            Assert.Equal(0, shown); // too soon after start
            Host.Run(30.1f);
            PopupMessageManager.RatePopupMessage(100, 30, float.MinValue);
            PopupMessageManager.RatePopupMessage(100, 30, 10);
            Assert.Equal(1, shown); // too soon after the last one
            Host.Run(10.1f);
            PopupMessageManager.RatePopupMessage(100, 30, 10);
            Assert.Equal(2, shown);

            UnityEngine.Random.InitState(5);
            // At a 20% chance, 1000 calls are expected to show about 200 prompts, so the test
            // allows 150 to 250.
            for (int i = 0; i < 1000; i++) PopupMessageManager.RatePopupMessage(20, 0, float.MinValue);
            Assert.InRange(shown - 2, 150, 250);
            int before = shown;
            // A 0% chance shows nothing, and once disabled even a 100% chance shows nothing.
            PopupMessageManager.RatePopupMessage(0, 0, float.MinValue);
            Assert.Equal(before, shown);
            PopupMessageManager.DisableRatePopupNotification();
            PopupMessageManager.RatePopupMessage(100, 0, float.MinValue);
            Assert.Equal(before, shown);
        }
        finally { PopupMessageManager.OnRatePopupMessageEvent.RemoveListener(count); }
    }

    [Fact]
    public void ShareScreenshotPostsAndLeaderboardReports()
    {
        TestScene.Launch();
        // At 108 by 192, the preview below is expected to be a 108 by 108 square.
        Screen.SetResolution(108, 192, true);
        var share = Panel("SharePopup").GetComponent<SharePopupController>();
        var canvas = Ui.GetComponent<Canvas>();
        Ui.OnOpenSharePopupWindow();
        Assert.True(share.gameObject.activeSelf);
        // The canvas is off for the frame after opening and back on one step later.
        Assert.False(canvas.enabled);
        Host.Step();
        Assert.True(canvas.enabled);
        Assert.Equal(108, share.previe2.texture.width);
        Assert.Equal(108, share.previe2.texture.height);
        Assert.Equal(0x89, ScreenShotMaker.getLastScreenShotBytes[0]); // PNG signature

        // Stage missions are static: a fresh one, as the fresh storage holds
        MissionSystem.Mission.missions[(int)MissionSystem.Types.PostPhoto] = new MissionSystem.Mission(MissionSystem.Types.PostPhoto);
        share.OnInstagramButtonPressed();
        Assert.StartsWith("instagram://", Host.lastUrl);
        share.OnFBButtonPressed();
        Assert.StartsWith("https://www.facebook.com/", Host.lastUrl);
        share.OnTwiiterButtonPressed();
        Assert.StartsWith("https://twitter.com/", Host.lastUrl);
        // The Instagram, Facebook and Twitter posts bring the mission to 3. The VK button is only
        // checked for not failing.
        Assert.Equal(3, MissionSystem.Mission.GetMission(MissionSystem.Types.PostPhoto).progress);
        share.OnVkButtonPressed();
        share.OnCloseButtonPressed();

        Ui.OnGoButtonPressed();
        Host.Run(2.5f);
        Ui.OnPauseButtonPressed();
        // After a 2.5 s run, pausing reports the best distance rounded to a whole number under
        // BEST_DISTANCE.
        long best = Mathf.RoundToInt(GameController.instance.maxDistance.getValue);
        Assert.True(best > 10);
        Assert.Equal(best, Social.reportedScores["BEST_DISTANCE"]);
        // The scores are cleared so that only leaving from the pause screen can report the same
        // value again.
        Social.reportedScores.Clear();
        Panel("PauseUI").GetComponent<MissionController>().OnLeaveButtonPressed();
        Assert.Equal(best, Social.reportedScores["BEST_DISTANCE"]);
        Host.Step();
        Ui.OpenLeaderboardButtonHandler();
        Assert.Equal(1, Social.leaderboardShown);
    }

    [Fact]
    public void TutorialArrowsHandPassAndRemove()
    {
        TestScene.Launch();
        UnityEngine.Random.InitState(3);
        Ui.OnGoButtonPressed();
        Host.Run(1.3f);
        var tutorial = Panel("GameUI/TutorialUI");
        // lit tells whether the arrow image for a direction is enabled. Seed 3 fixes which hint
        // comes first.
        Func<string, bool> lit = d => tutorial.transform.Find("Arrow_" + d).GetComponent<Image>().enabled;
        var hand = tutorial.transform.Find("DoubleTapHand").gameObject;

        Until(() => lit("left"));
        Assert.False(lit("right") || lit("up") || lit("down"));
        Until(() => !lit("left")); // cleared on exit, before the next one
        Assert.False(lit("right"));
        Until(() => lit("down"));
        Until(() => hand.activeSelf);
        // Giving a shield and using it is expected to hide the double-tap hand within two frames.
        GameController.instance.UpdateShields(1);
        GameController.instance.ActiveShield();
        Host.Step(2);
        Assert.False(hand.activeSelf);

        // Saving TUTORIAL_PASSED and hiding the tutorial UI go together.
        Until(() => PlayerPrefs.HasKey("TUTORIAL_PASSED"));
        Assert.False(tutorial.activeSelf);
        var passed = UnityEngine.Object.FindObjectOfType<TutorialController>();
        // RemoveTutorial deletes the saved key. A new TutorialController instance, not the passed
        // one, then appears while the run stays in GameState.
        GameController.instance.RemoveTutorial();
        Assert.False(PlayerPrefs.HasKey("TUTORIAL_PASSED"));
        Until(() => UnityEngine.Object.FindObjectsOfType<TutorialController>().Any(t => t != passed));
        Assert.Equal(GameState.GameState, GameManager.instance.state);
    }

    [Fact]
    public void BackKeyExitPopupShareAndMenus()
    {
        TestScene.Launch();
        Screen.SetResolution(108, 192, true);
        var exit = Panel("ExitPopup").GetComponent<ExitGamePopupController>();
        // Opening the exit popup slows time to 0.00001 rather than 0. Closing it by Escape or by
        // No restores 1.
        Escape();
        Assert.True(exit.gameObject.activeSelf);
        Assert.Equal(0.00001f, Time.timeScale);
        Escape();
        Assert.False(exit.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Escape();
        exit.OnNoButtonPressed();
        Assert.False(exit.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Ui.OnOpenSharePopupWindow();
        Host.Step();
        // Escape closes the share popup without opening the exit popup.
        Escape();
        Assert.False(Panel("SharePopup").activeSelf);
        Assert.False(exit.gameObject.activeSelf);

        // In each menu, Escape closes only the innermost thing: first the prizes popup, then the
        // notification, then the menu itself, which returns to the launch state.
        foreach (Action open in new Action[] { Ui.OnShopButtonPressed, Ui.OnSettingsButtonPressed, Ui.OnMissionButtonPressed, Ui.OnCustomButtonPressed })
        {
            open();
            var menu = GameManager.instance.state;
            Assert.NotEqual(GameState.LaunchState, menu);
            Host.Step();
            Ui.OnShowMagicBoxPrizesButtonPressed();
            Escape(); // closes the prizes popup only
            Assert.False(Panel("PrizesPopup").activeSelf);
            Assert.Equal(menu, GameManager.instance.state);
            Ui.ShowNotification(true);
            Escape(); // closes the notification only
            Assert.False(Panel("RateNotification").activeSelf);
            Assert.Equal(menu, GameManager.instance.state);
            Escape();
            Assert.Equal(GameState.LaunchState, GameManager.instance.state);
        }

        Escape();
        // Yes on the exit popup must request quitting.
        exit.OnYesButtonPressed();
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void BannerChangesEvery5sDragHoldsItTapOpensLink()
    {
        TestScene.Launch();
        var banner = UnityEngine.Object.FindObjectOfType<RandomStartBanner>();
        Assert.Equal("Banner0", Sprite(banner, "Image"));
        // The banner changes at 5 s.
        Host.Run(5f);
        Assert.Equal("Banner1", Sprite(banner, "Image"));
        Drag(banner, -100, 0);
        Assert.Equal("Banner2", Sprite(banner, "Image"));
        // The drag happens just after the 5 s change. The next change is expected at 5 + 5.3 + 4.7
        // = 15 s from launch, wrapping from Banner2 to Banner0.
        Host.Run(5.3f); // the 10 s change is skipped
        Assert.Equal("Banner2", Sprite(banner, "Image"));
        Host.Run(4.7f);
        Assert.Equal("Banner0", Sprite(banner, "Image"));
        // A 10 px move is treated as a tap and opens banner 0's link.
        Drag(banner, 10, 0); // a tap
        Assert.Equal("https://store.example/apps/game-one", Host.lastUrl);
    }

    /// <summary>
    /// Presses at (500,300) and moves twice by (dx,dy) over separate frames. OnPointerUp is called
    /// before the pointer is released for a final frame.
    /// </summary>
    static void Drag(RandomStartBanner banner, float dx, float dy)
    {
        var start = new Vector3(500, 300);
        Host.SetPointer(start, true);
        banner.OnPointerDown();
        Host.Step();
        for (int i = 1; i <= 2; i++)
        {
            Host.SetPointer(start + new Vector3(dx, dy) * i, true);
            Host.Step();
        }
        banner.OnPointerUp();
        Host.SetPointer(start + new Vector3(dx, dy) * 2, false);
        Host.Step();
    }

    [Fact]
    public void BannerDragWrapsOneStepEitherWayAndOnlyHorizontal()
    {
        TestScene.Launch();
        var banner = UnityEngine.Object.FindObjectOfType<RandomStartBanner>();
        Drag(banner, 100, 0); // right: back from 0 wraps to the last
        Assert.Equal("Banner2", Sprite(banner, "Image"));
        Drag(banner, -100, 0); // left: on from the last wraps to 0
        Assert.Equal("Banner0", Sprite(banner, "Image"));
        Drag(banner, 20, 100); // vertical: no step
        Assert.Equal("Banner0", Sprite(banner, "Image"));
        Drag(banner, -100, 0);
        // Clearing lastUrl first shows that a tap on banner 1 opens no link at all.
        Host.lastUrl = null;
        Drag(banner, 5, 5); // a tap on banner 1 opens nothing
        Assert.Equal("Banner1", Sprite(banner, "Image"));
        Assert.Null(Host.lastUrl);
    }
}
