/*
 * Drives the menu, level-select, gameplay and credits scenes through a test host. The tests press
 * UI handlers by name, advance simulated time, and check panels, saved level numbers, banner
 * visibility, opened URLs and the loaded scene. Most tests first build the SDK scene so the SDK
 * singleton and its banner exist before the scene under test loads; Play wraps that sequence for
 * GamePlay after seeding Preferences. Delays are checked by running just short of the expected
 * time, asserting nothing has changed, then running a little past it.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuAndLevelFlowTests : GameTest
{
    static ZalrefenSdk Sdk => ZalrefenSdk.Instance;
    /// <summary>
    /// Reads the banner state from the SDK singleton on every access, so each assertion sees the
    /// state at that moment rather than a cached value.
    /// </summary>
    static bool Banner => Sdk.adMob.bannerView.IsShowing;

    static void Press(Component c, params string[] methods)
    {
        // SendMessage calls the named method on every component of that GameObject that has it;
        // the names run in the order given, so one call can chain several button presses.
        foreach (string m in methods) c.SendMessage(m);
    }

    // Gives ad sequence 2 two entries, so that its Count tells whether it was shown.
    static AdSequence Seq2()
    {
        AdSequence s = Sdk.adSequences[2];
        s.adSequence = new[] { AdNetwork.ADMOBINTERSTITIAL, AdNetwork.ADMOBINTERSTITIAL };
        return s;
    }

    /// <summary>
    /// With the default arguments, the saved level is 1 and only level 1 is unlocked.
    /// </summary>
    static GameManager Play(int level = 1, int unlock = 1)
    {
        Preferences.Instance.Level = level;
        Preferences.Instance.LevelUnlock = unlock;
        // The SDK objects are created before GamePlay loads, so the scene starts with the SDK
        // singleton already present.
        Host.Build(() => Scenes.Sdk());
        Host.Load("GamePlay");
        // One frame lets the scene's startup code run before the GameManager is looked up and
        // returned.
        Host.Frame();
        return Object.FindObjectOfType<GameManager>();
    }

    static GameObject Child(Transform parent, bool active = false)
    {
        var g = new GameObject("child");
        // Passing false keeps local coordinates, so the child sits at its parent's origin.
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    [Fact]
    public void J02_MainMenuButtonsSwapScreensOpenUrlsAndQuit()
    {
        Host.Build(() => Scenes.Sdk());
        Host.Load("MainMenu");
        // The banner is hidden first, so its being visible after one frame shows that the main
        // menu turns it on.
        Sdk.HideBanner();
        Host.Frame();
        Assert.True(Banner);
        var ui = Object.FindObjectOfType<MainMenuUI>();
        Press(ui, "btn_Play");
        Assert.False(ui.MainMenu.activeSelf);
        Assert.True(ui.panelLevel.activeSelf);
        Press(ui, "btn_help");
        Assert.True(ui.helpScreen.activeSelf);
        Press(ui, "btn_help_Back");
        Assert.True(ui.MainMenu.activeSelf);
        Assert.False(ui.helpScreen.activeSelf);
        Press(ui, "btn_More_Fun", "btn_RateUs", "btn_Exit");
        // Exactly two URLs are expected, more-fun then rate-us; btn_Exit opens no URL and only
        // shows the exit panel.
        Assert.Equal(new[] { Sdk.gpMoreFunURL, "https://play.google.com/store/apps/details?id=" + Scenes.Identifier }, Application.OpenedURLs);
        Assert.True(ui.exit_Panel.activeSelf);
        Press(ui, "btn_Exit_No");
        Assert.False(ui.exit_Panel.activeSelf);
        Assert.False(Host.QuitRequested);
        Press(ui, "btn_Exit_Yes");
        Assert.True(Host.QuitRequested);
        // The eight presses above are Play, help, help back, more fun, rate us, exit, exit no and
        // exit yes, and each plays the click clip once.
        Assert.Equal(8, ui.GetComponent<AudioSource>().Played.Count(c => c == ui.BtnClickClip));
    }

    [Fact]
    public void J03_LevelSelectionLocksSlidesAndPlaysTheLevel()
    {
        // With 3 levels unlocked, buttons 0 to 2 of the ten are enabled and buttons 3 to 9 show
        // the lock sprite.
        Preferences.Instance.LevelUnlock = 3;
        Host.Build(() => Scenes.Sdk());
        Host.Load("MainMenu");
        Host.Frame();
        var ui = Object.FindObjectOfType<MainMenuUI>();
        ui.btn_Play();
        Host.Frame();
        var ls = Object.FindObjectOfType<LevelSelection>();
        // Opening level select leaves the banner hidden, whereas the main menu shows it.
        Assert.False(Banner);
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i < 3), ls.levels.Select(b => b.enabled));
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i >= 3), ls.levels.Select(b => b.GetComponent<Image>().sprite == ls.lockSprite));
        ls.btnSelectLevel(3);
        // players has eleven entries, and selecting level 3 activates players[3] alone.
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 11).Where(i => ls.players[i].activeSelf));
        Assert.True(ls.btPlay.activeSelf);
        // Each BtnNext disables next during a slide of about 2 s and moves levelPart 1000 units
        // left. Next is enabled again only while pages remain, so page 2 ends at x-1000 and page 5
        // at x-4000 with next still disabled.
        float x = ls.levelPart.transform.position.x;
        for (int page = 2; page <= 5; page++)
        {
            ls.BtnNext();
            Assert.False(ls.next.enabled);
            Host.Run(2.1f);
            Assert.Equal(page < 5, ls.next.enabled);
            Assert.Equal(x - 1000 * (page - 1), ls.levelPart.transform.position.x, 1);
        }
        // Four BtnPrevious slides return to page 1, where previous stays disabled and x is back at
        // its start to one decimal place.
        for (int page = 4; page >= 1; page--)
        {
            ls.BtnPrevious();
            Assert.False(ls.previous.enabled);
            Host.Run(2.1f);
            Assert.Equal(page > 1, ls.previous.enabled);
        }
        Assert.Equal(x, ls.levelPart.transform.position.x, 1);
        ls.btn_back();
        Assert.True(ls.mainMenu.activeSelf);
        Assert.False(ls.levelSelection.activeSelf);
        // The level chosen earlier survives btn_back, so PlayLevel saves 3 and then loads the
        // loading scene.
        ls.PlayLevel();
        Host.Frame();
        Assert.Equal(3, Preferences.Instance.Level);
        Assert.Equal("LoadingScene", Host.LoadedScene);
        // The menu's AudioSource records exactly four plays across every call in this test.
        Assert.Equal(4, ui.GetComponent<AudioSource>().Played.Count);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(10)]
    public void J06_ProgressCountsTasksAndEndsTheLevel(int level)
    {
        var gm = Play(level);
        var bar = Object.FindObjectOfType<ProgressBar>();
        Object.FindObjectOfType<MissionAI>().HideBriefening();
        // Each Progress(100) fills half the bar; after the first call and its 2.1 s animation, the
        // text reads 50% and the fill is 0.5.
        bar.Progress(100);
        Host.Run(2.1f);
        Assert.Equal("50%", bar.progressCount.text);
        Assert.Equal(0.5f, bar.fillImage.fillAmount, 3);
        bar.Progress(100);
        // The text reaches 100% by 2.9 s, but the end-of-level result appears only after a further
        // short delay, between 2.9 and 3.1 s.
        Host.Run(2.9f);
        Assert.Equal("100%", bar.progressCount.text);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Host.Run(0.2f);
        // Level 10 is the last level: it shows the credits object and hides the controls instead
        // of opening the level-complete panel.
        Assert.Equal(level != 10, gm.pnLevelComplete.activeSelf);
        Assert.Equal(level == 10, bar.zalrefenCredits.activeSelf);
        Assert.Equal(level != 10, bar.allControls.activeSelf);
    }

    [Theory]
    [InlineData(1, 1, 2, true)]
    [InlineData(2, 3, 3, true)]
    [InlineData(10, 10, 10, false)]
    public void J07_LevelCompleteShowsPanelUnlocksAndBlocksGameOver(int level, int unlock, int unlocked, bool next)
    {
        var gm = Play(level, unlock);
        AdSequence seq = Seq2();
        Sdk.HideBanner();
        // LevelComplete runs first, so the GameOver call right after it must be ignored; the panel
        // appears between 0.9 and 1.1 s.
        gm.LevelComplete();
        gm.GameOver();
        Host.Run(0.9f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Host.Run(0.2f);
        Assert.True(gm.pnLevelComplete.activeSelf);
        Assert.False(gm.pnGamePlay.activeSelf);
        Assert.Equal(next, gm.nextButton.activeSelf);
        // Level 1 with 1 unlocked raises the unlock to 2; level 2 with 3 unlocked keeps 3, so the
        // unlock is never lowered; level 10 keeps 10 and hides the next button.
        Assert.Equal(unlocked, Preferences.Instance.LevelUnlock);
        Assert.Equal(1, seq.Count);
        Assert.True(Banner);
        // Three more seconds still show no game-over panel, which confirms that GameOver stays
        // blocked.
        Host.Run(3);
        Assert.False(gm.pnGameOver.activeSelf);
    }

    [Fact]
    public void J07_GameOverShowsAfterTwoSecondsAndBlocksLevelComplete()
    {
        var gm = Play();
        AdSequence seq = Seq2();
        // In the reverse order GameOver wins: its panel appears between 1.9 and 2.1 s, and the
        // later LevelComplete neither shows its panel nor unlocks level 2.
        gm.GameOver();
        gm.LevelComplete();
        Host.Run(1.9f);
        Assert.False(gm.pnGameOver.activeSelf);
        Host.Run(0.2f);
        Assert.True(gm.pnGameOver.activeSelf);
        Assert.False(gm.pnGamePlay.activeSelf);
        Assert.Equal(1, seq.Count);
        Host.Run(2);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Assert.Equal(1, Preferences.Instance.LevelUnlock);
    }

    [Fact]
    public void J08_PauseResumeLinksAndBlink()
    {
        var gm = Play();
        AdSequence seq = Seq2();
        Sdk.HideBanner();
        // Pausing sets timeScale to 0, shows the banner and plays one interstitial; resuming
        // restores timeScale 1 and hides the banner again.
        Press(gm, "btn_pause");
        Assert.True(gm.pnPause.activeSelf);
        Assert.False(gm.pnGamePlay.activeSelf);
        Assert.True(Banner);
        Assert.Equal(1, seq.Count);
        Assert.Equal(0, Time.timeScale);
        Press(gm, "btn_resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(gm.pnPause.activeSelf);
        Assert.True(gm.pnGamePlay.activeSelf);
        Assert.False(Banner);
        Press(gm, "btn_moreFun", "btn_rate_Now");
        Assert.Equal(new[] { Sdk.MoreFunURL(), Sdk.RateUsURL() }, Application.OpenedURLs);
        // The Canvas AudioSource holds exactly two clicks, from the two link buttons, so pause and
        // resume play nothing there.
        Assert.Equal(new[] { gm.buttonClick, gm.buttonClick }, GameObject.Find("Canvas").GetComponent<AudioSource>().Played);
        Press(gm, "BlinkingScreen");
        Assert.Equal("FadInFadOut", gm.fadAnimation.LastPlayed);
        // The fade screen stays active until about 4 s after the blink starts, and is inactive by
        // 4.1 s.
        Host.Run(3.9f);
        Assert.True(gm.fadScreen.activeSelf);
        Host.Run(0.2f);
        Assert.False(gm.fadScreen.activeSelf);
        // Once level completion has fired, the pause button no longer opens the pause panel.
        gm.LevelComplete();
        Host.Run(1.1f);
        Press(gm, "btn_pause");
        Assert.False(gm.pnPause.activeSelf);
    }

    [Theory]
    [InlineData("btn_Next", 1, 2, "LoadingScene")]
    [InlineData("btn_Next", 10, 10, "LoadingScene")]
    [InlineData("btn_Replay", 3, 3, "LoadingScene")]
    [InlineData("btn_MainMenu", 3, 3, "MainMenu")]
    public void J08_SceneButtonsSetTheLevelAndLoad(string button, int level, int after, string scene)
    {
        var gm = Play(level, level);
        // The 1.1 s wait lets the please-wait fade at level start finish, as in the no-ad case of
        // J09.
        Host.Run(1.1f);
        // Replay and MainMenu are pressed from the pause panel; Next is pressed straight from
        // gameplay.
        if (button != "btn_Next") Press(gm, "btn_pause");
        Press(gm, button);
        Host.Run(0.4f);
        // Next adds one to the level except at 10, where the level stays 10; Replay and MainMenu
        // leave it unchanged.
        Assert.Equal(after, Preferences.Instance.Level);
        // Loading and replay change scene within 0.4 s. MainMenu first shows the please-wait panel
        // and loads only between 0.4 and 0.6 s.
        Assert.Equal(scene == "MainMenu" ? "GamePlay" : scene, Host.LoadedScene);
        // Unity's overloaded == treats a destroyed GameManager as null, so after a scene change
        // the expression is false before pnPleaseWait is read.
        Assert.Equal(scene == "MainMenu", gm != null && gm.pnPleaseWait.activeSelf);
        Host.Run(0.2f);
        Assert.Equal(scene, Host.LoadedScene);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J09_PleaseWaitFadesAtStartOrOnceTheAdCloses(bool adLoaded)
    {
        Host.Build(() => Scenes.Sdk());
        // An extra frame after building the SDK gives the interstitial time to load before
        // GamePlay starts, which selects the ad branch.
        if (adLoaded) Host.Frame();
        var gm = Play();
        var wait = gm.pnPleaseWait.GetComponent<Image>();
        Host.Run(0.5f);
        // Without an ad, the please-wait image is half faded at 0.5 s and gone by 1.1 s. With an
        // ad, it stays fully opaque while the ad is shown.
        Assert.Equal(adLoaded ? 1 : 0.5f, wait.color.a, 1);
        Host.Run(0.6f);
        Assert.Equal(adLoaded, wait.gameObject.activeSelf);
        if (!adLoaded) return;
        Assert.Equal(InterstitalState.Shown, Sdk.DoneWithAds);
        // By 2.5 s the ad has closed and the image is half faded; 0.6 s later the image is
        // inactive.
        Host.Run(1.4f);
        Assert.Equal(InterstitalState.Closed, Sdk.DoneWithAds);
        Assert.Equal(0.5f, wait.color.a, 1);
        Host.Run(0.6f);
        Assert.False(wait.gameObject.activeSelf);
        Assert.Single(Debug.Lines, l => l.StartsWith("time: "));
    }

    [Fact]
    public void J11_CreditsFadeRollAndEndOnTheFinalScreen()
    {
        var c = Make<Credits>();
        (c.developer, c.graphicArtist, c.QAEngineer, c.CTO) = ("Dev", "Art", "QA", "Cto");
        // Builds the hierarchy that Credits drives: credits, fade and final sit under its own
        // transform, and the active scrolling text sits under credits.
        GameObject credits = Child(c.transform), text = Child(credits.transform, true), fade = Child(c.transform), final = Child(c.transform);
        var anim = fade.AddComponent<Animation>();
        Host.Frame();
        Assert.Equal(new[] { "Dev", "Art", "QA", "Cto" }, new[] { c.develperName, c.CGArtistName, c.QAEngineerName, c.CTOName }.Select(t => t.text));
        // Timeline from the first frame: fade plays by 0.6 s; credits are hidden by 2.9 s; credits
        // are back by 5.9 s with the text partway up; the text reaches y 972 by 13.1 s as the fade
        // starts again; the final screen shows by 15.1 s.
        Host.Run(0.6f);
        Assert.True(fade.activeSelf);
        Assert.Equal("FadInOutScreen", anim.LastPlayed);
        Host.Run(2.3f);
        Assert.False(credits.activeSelf);
        Host.Run(3);
        Assert.True(credits.activeSelf);
        Assert.False(fade.activeSelf);
        Assert.InRange(text.transform.localPosition.y, 100, 900);
        Host.Run(7.2f);
        Assert.Equal(972, text.transform.localPosition.y, 1);
        Assert.True(fade.activeSelf);
        Assert.False(final.activeSelf);
        Host.Run(2);
        Assert.True(final.activeSelf);
        Assert.False(credits.activeSelf);
        Assert.False(text.activeSelf);
    }

    [Fact]
    public void J12_LevelResetAndSceneLoaderLoadScenes()
    {
        Host.Load("Splash");
        var old = Object.FindObjectOfType<SplashScene>();
        Make<LevelReset>().OnPointerClick(new PointerEventData());
        Host.Frame();
        Assert.Equal("Splash", Host.LoadedScene);
        // The reload destroys the old splash object and creates a new one, and the scene name
        // stays Splash.
        Assert.True(old == null && Object.FindObjectOfType<SplashScene>() != null);
        SceneAndURLLoader loader = null;
        Host.Build(() => Child((loader = new GameObject("Loader").AddComponent<SceneAndURLLoader>()).transform, true).AddComponent<PauseMenu>());
        // SceneLoad resets timeScale to 1 at once, before the next frame completes the load.
        Time.timeScale = 0;
        loader.SceneLoad("MainMenu");
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.Equal("MainMenu", Host.LoadedScene);
        loader = Make<SceneAndURLLoader>();
        loader.LoadURL("https://example.com/");
        Assert.Equal(new[] { "https://example.com/" }, Application.OpenedURLs);
    }

    [Fact]
    public void J12_MenuLoaderDontDestroyAndCameraSwitch()
    {
        Make<MenuSceneLoader>();
        // After one second exactly one menuUI clone exists.
        Host.Run(1);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "menuUI(Clone)");
        // The static created flag carries over between tests in the same process, so it is cleared
        // by reflection. The first instance then survives the scene load, and the second is
        // destroyed as a duplicate.
        typeof(DontDestroyOnLoad).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        var first = Make<DontDestroyOnLoad>();
        Host.Load("Splash");
        var second = Make<DontDestroyOnLoad>();
        Host.Frame();
        Assert.True(first != null && second == null);
        CameraSwitch cs = null;
        Host.Build(() =>
        {
            cs = Fill(new GameObject("Switch").AddComponent<CameraSwitch>());
            cs.objects = new[] { "Cam0", "Cam1", "Cam2" }.Select(n => new GameObject(n)).ToArray();
        });
        Assert.Equal("Cam0", cs.text.text);
        // NextCamera cycles 1, 2 and then wraps to 0, keeping exactly one camera object active and
        // putting its name on the label.
        foreach (int i in new[] { 1, 2, 0 })
        {
            cs.NextCamera();
            Assert.Equal(new[] { i }, Enumerable.Range(0, 3).Where(j => cs.objects[j].activeSelf));
            Assert.Equal("Cam" + i, cs.text.text);
        }
    }
}
