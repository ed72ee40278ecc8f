/*
 * Opens the Menu scene on PlayerPrefs that Session emptied, then checks what it stores and shows
 * on first launch. It covers how the music and sound toggles change icons, prefs and the
 * background track, and the Play and Shop navigation. It also checks the Android calls for rate,
 * leaderboard and the back key, and that Unity Ads is initialized.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : Session
{
    public MenuTests() => Open("Menu");

    [Fact]
    public void FirstLaunchWritesDefaultsAndTheTogglesSwapIconsStoreAndSwitchTheTrack()
    {
        // The prefs were empty before the menu opened, so the menu itself wrote these keys.
        Assert.True(PlayerPrefs.HasKey("IsGameStartedForTheFirstTime") && PlayerPrefs.HasKey("Music") && PlayerPrefs.HasKey("Sound"));
        var track = Get<MenuManager>("MenuManager").audioBackground;
        Assert.True(Active("MusicOn") && Active("SoundOn") && track.isPlaying);
        Assert.False(Active("MusicOff") || Active("SoundOff"));

        // After the On buttons both prefs are 1, the Off icons show and the track stops; the Off
        // buttons undo all of it.
        Play("click MenuManager setButtonOnMusic", "click MenuManager setButtonOnSound");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(Active("MusicOff") && Active("SoundOff"));
        Assert.False(Active("MusicOn") || Active("SoundOn") || track.isPlaying);

        Play("click MenuManager setButtonOffMusic", "click MenuManager setButtonOffSound");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.True(Active("MusicOn") && Active("SoundOn") && track.isPlaying);
    }

    [Fact]
    public void StoredSettingsAreKeptAndShownOnTheNextStart()
    {
        Play("click MenuManager setButtonOnMusic", "click MenuManager setButtonOnSound");
        // Opening the menu again does not reset PlayerPrefs, so this second start reads the stored
        // 1 values.
        Open("Menu");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.True(Active("MusicOff") && Active("SoundOff"));
        Assert.False(Active("MusicOn") || Active("SoundOn") || Get<MenuManager>("MenuManager").audioBackground.isPlaying);
    }

    [Fact]
    public void PlayAndShopOpenTheirScenesAndTheShopReturnsByExitOrTheBackKey()
    {
        Play("click MenuManager OnClickPlay");
        Assert.Equal("GamePlay", Host.Scene);
        Open("Menu");
        Play("click MenuManager OnClickShop");
        Assert.Equal("Shop", Host.Scene);
        Play("click ShopManager OnClickExit");
        Assert.Equal("Menu", Host.Scene);
        // Escape in the shop returns to the menu just as Exit does.
        Play("click MenuManager OnClickShop", "key Escape");
        Assert.Equal("Menu", Host.Scene);
    }

    [Fact]
    public void RateLeaderAndTheBackKeyCallThePhoneAndTheMenuAdIsAskedForOnStart()
    {
        Assert.Contains("android: currentActivity.showAdsMenu()", output.ToString());
        // The leaderboard call receives the high score set here.
        PlayerPrefs.SetInt("High", 42);
        // Escape in the menu asks for the rate dialog.
        Play("click MenuManager OnClickRate", "click MenuManager OnClickLeader", "key Escape");
        Assert.Contains("android: currentActivity.gotoStore()", output.ToString());
        Assert.Contains("android: currentActivity.gotoLeaderBoard(42)", output.ToString());
        Assert.Contains("android: currentActivity.showRate()", output.ToString());
    }

    [Fact]
    public void TheMenuInitializesAdsSoThatVideosAreReady()
    {
        Assert.True(Advertisement.isInitialized);
        // Here IsReady only follows isInitialized.
        Assert.True(Advertisement.IsReady("rewardedVideo"));
    }
}
