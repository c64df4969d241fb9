/*
 * Checks the start of the game: the splash screen leads to the main menu, the loading scene fills
 * its bar before GamePlay, the level and mission are set up when GamePlay starts, and saved level
 * values outlast a scene load and a host reset.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void J01_SplashLoadsMainMenuAfterThreeSeconds()
    {
        Host.Load("Splash");
        Host.Run(2.9f);
        // During the wait the large activity indicator runs; the main menu loads between 2.9 and
        // 3.1 s.
        Assert.Equal(AndroidActivityIndicatorStyle.Large, Handheld.IndicatorStyle);
        Assert.True(Handheld.IndicatorRunning);
        Assert.Equal("Splash", Host.LoadedScene);
        Host.Run(0.2f);
        Assert.Equal("MainMenu", Host.LoadedScene);
    }

    [Fact]
    public void J04_LoadingFillsTheBarThenLoadsGamePlay()
    {
        Host.Build(() => Scenes.Sdk());
        Host.Load("LoadingScene");
        var loading = Object.FindObjectOfType<Loading>();
        Host.Run(2);
        Assert.Equal("LoadingScene", Host.LoadedScene);
        Assert.False(ZalrefenSdk.Instance.adMob.bannerView.IsShowing);
        // The bar is partway filled at 10 s and full by 15.5 s, when the black screen shows and
        // GamePlay has loaded.
        Host.Run(8);
        Assert.InRange(loading.fillImage.fillAmount, 0.1f, 0.99f);
        Assert.False(loading.pnBlackScreen.activeSelf);
        Host.Run(5.5f);
        Assert.Equal(1f, loading.fillImage.fillAmount);
        Assert.True(loading.pnBlackScreen.activeSelf);
        Assert.Equal("GamePlay", Host.LoadedScene);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(6, false)]
    public void J05_LevelStartShowsTheLevelMissionAndBriefing(int level, bool drivable)
    {
        Preferences.Instance.Level = level;
        Host.Build(() => Scenes.Sdk());
        Host.Load("GamePlay");
        Host.Frame();
        var levels = Object.FindObjectOfType<LevelManager>().Levels;
        // Only Levels[level - 1] is active, so the saved level number is one-based.
        Assert.Equal(new[] { level - 1 }, Enumerable.Range(0, 10).Where(i => levels[i].activeSelf));
        Assert.Equal(Scenes.Missions[level - 1], Find<Text>("Mission").text);
        var ai = Object.FindObjectOfType<MissionAI>();
        Assert.True(ai.player.activeSelf);
        Assert.Equal(ai.playerPosition.position, ai.player.transform.position);
        // The car can be driven at the start of level 2 but not at the start of level 6.
        Assert.Equal(drivable, ai.player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(ai.levelStory, ai.txtStory.text);
        Assert.True(ai.missionPanel.activeSelf);
        Assert.False(ai.allControls.activeSelf);
        Assert.Equal("0%", Find<Text>("ProgressCount").text);
        ai.HideBriefening();
        Assert.True(ai.allControls.activeSelf);
    }

    [Fact]
    public void J10_SavedProgressSurvivesSceneLoadsAndRestarts()
    {
        // Both values are 1 on a fresh store.
        Assert.Equal(1, Preferences.Instance.Level);
        Assert.Equal(1, Preferences.Instance.LevelUnlock);
        Preferences.Instance.Level = 3;
        Preferences.Instance.LevelUnlock = 4;
        Host.Load("MainMenu");
        // Reloading PlayerPrefs and resetting the host before reading shows that the values were
        // written to storage and not only held in memory.
        PlayerPrefs.Reload();
        Host.Reset();
        Assert.Equal(3, Preferences.Instance.Level);
        Assert.Equal(4, Preferences.Instance.LevelUnlock);
    }
}
