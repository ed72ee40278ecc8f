/*
 * Opens the shop from the menu with a chosen coin balance. It checks each side's car carousel,
 * buying and selecting cars, and the rewarded video with its two-minute countdown. Results are
 * read from prefs, texts, sprites and animator states. The last class opens scenes directly
 * instead.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Session
{
    public ShopTests() => Open("Menu");

    /// <summary>Opens the shop from the menu with that many coins, and lets its cars come in.</summary>
    static void Shop(int coins)
    {
        // Set before the shop opens, so the shop reads this balance.
        PlayerPrefs.SetInt("coin", coins);
        Play("click MenuManager OnClickShop", "wait 0.2");
    }

    static string Text(string name) => Get<Text>(name).text;

    [Fact]
    public void NextAndBackCycleTheCarsShowingPriceButtonsAndTheSpriteWithItsEntry()
    {
        Shop(0);
        // The first car is owned and selected, so Select shows but cannot be pressed, and there is
        // no Buy button.
        Assert.Equal("RedCar1", Get<SpriteRenderer>("CarRed").sprite.name);
        Assert.True(Active("SelectRed"));
        Assert.False(Active("BuyRed") || Get<Button>("SelectRed").interactable);

        // Next shows the second car priced 350, with Buy instead of Select and the car's entering
        // animation.
        Play("click ShopManager OnClickNextCarRed", "wait 0.3");
        Assert.Equal("350", Text("PriceRed"));
        Assert.True(Active("BuyRed"));
        Assert.False(Active("SelectRed"));
        Assert.Equal("RedCar2", Get<SpriteRenderer>("CarRed").sprite.name);
        Assert.Equal("ChoiseCarIn", Get<Animator>("CarRed").state);
        Assert.True(Get<Animator>("CarRed").GetBool("IsIn"));

        Play("click ShopManager OnClickNextCarRed", "click ShopManager OnClickNextCarRed");
        Assert.Equal("250", Text("PriceRed"));
        Play("click ShopManager OnClickBackCarRed");
        Assert.Equal("500", Text("PriceRed"));
        // One Back and one Next return the blue side to its first car.
        Play("click ShopManager OnClickBackCarBlue");
        Assert.Equal("500", Text("PriceBlue"));
        Play("click ShopManager OnClickNextCarBlue", "wait 0.3");
        Assert.Equal("250", Text("PriceBlue"));
        Assert.Equal("BlueCar1", Get<SpriteRenderer>("CarBlue").sprite.name);
    }

    [Fact]
    public void BuyingUnlocksTheCarForItsPriceAndTheSelectedCarIsWornInTheGame()
    {
        Shop(400);
        Play("click ShopManager OnClickNextCarRed", "click ShopManager OnClickBuyCarRed");
        // Buying the second red car sets its digit, giving 110; 400 - 350 leaves 50.
        Assert.Equal(110, PlayerPrefs.GetInt("unlockCarRed"));
        Assert.Equal(50, PlayerPrefs.GetInt("coin"));
        Assert.Equal("50", Text("Coins"));
        Assert.False(Active("BuyRed"));
        Play("click ShopManager OnClickSelectCarRed");
        Assert.Equal(2, PlayerPrefs.GetInt("selectedCarRed"));
        // The choice is stored as 2, and Select is disabled for the car already in use.
        Assert.False(Get<Button>("SelectRed").interactable);

        // The next car costs more than 50, so the coins animator plays notenoughMoney and nothing
        // is stored.
        Play("click ShopManager OnClickNextCarRed", "click ShopManager OnClickBuyCarRed");
        Assert.Equal("notenoughMoney", Get<Animator>("Coins").state);
        Assert.Equal(110, PlayerPrefs.GetInt("unlockCarRed"));
        Assert.Equal(50, PlayerPrefs.GetInt("coin"));

        // The red car in the game wears the selected car's sprite.
        Play("click ShopManager OnClickExit", "click MenuManager OnClickPlay", "wait 0.1");
        Assert.Equal("RedCar2", Get<SpriteRenderer>("RedCar").sprite.name);
    }

    [Fact]
    public void EachCarAddsItsOwnUnlockDigit()
    {
        Shop(850);
        // Each car sets its own decimal digit: the first purchase gives 101 and the second 111,
        // using all 850 coins.
        Play("click ShopManager OnClickBackCarBlue", "click ShopManager OnClickBuyCarBlue");
        Assert.Equal(101, PlayerPrefs.GetInt("unlockCarBlue"));
        Play("click ShopManager OnClickBackCarBlue", "click ShopManager OnClickBuyCarBlue");
        Assert.Equal(111, PlayerPrefs.GetInt("unlockCarBlue"));
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        Assert.True(Active("SelectBlue"));
    }

    [Fact]
    public void AFinishedVideoGivesTenCoinsAndStartsTheCountdown()
    {
        Shop(5);
        // $10 shows that no countdown runs; a finished video adds 10 coins and starts a two-minute
        // countdown, already at 01:59.
        Assert.Equal("$10", Text("TextTime"));
        Play("click ShopManager OnClickVideo");
        Assert.Equal(15, PlayerPrefs.GetInt("coin"));
        Assert.Equal("15", Text("Coins"));
        Assert.Equal("01:59", Text("TextTime"));
        // A second click during the countdown gives only a toast and no coins.
        Play("click ShopManager OnClickVideo");
        Assert.Contains("android: currentActivity.showToast(Please wait for countdown clock.)", output.ToString());
        Assert.Equal(15, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void TheCountdownPadsItsSecondsAndEndsAfterTwoMinutes()
    {
        // lastTime holds ToFileTimeUtc as a string; 115 s ago leaves 5 of the 120 s, shown as
        // 00:05 or 00:04 depending on elapsed time.
        PlayerPrefs.SetString("lastTime", DateTime.Now.AddSeconds(-115).ToFileTimeUtc().ToString());
        Shop(0);
        Assert.Matches("^00:0[45]$", Text("TextTime"));
        // Three minutes ago is past the countdown, and one frame is enough for the text to read
        // $10 again.
        PlayerPrefs.SetString("lastTime", DateTime.Now.AddMinutes(-3).ToFileTimeUtc().ToString());
        Host.Frames(1);
        Assert.Equal("$10", Text("TextTime"));
    }

    [Fact]
    public void ASkippedOrFailedVideoGivesNothing()
    {
        Shop(5);
        // Neither outcome adds coins or starts the countdown.
        Play("ad Skipped", "click ShopManager OnClickVideo", "ad Failed", "click ShopManager OnClickVideo");
        Assert.Contains("android: currentActivity.showToast(You must watch full video to get coin.)", output.ToString());
        Assert.Contains("android: currentActivity.showToast(You must watch full video to get coin)", output.ToString());
        Assert.Equal(5, PlayerPrefs.GetInt("coin"));
        Assert.Equal("$10", Text("TextTime"));
    }
}

/// <summary>Scenes opened without the menu, so that Unity Ads is not initialized.</summary>
public class NoAdsTests : Session
{
    [Fact]
    public void AToastIsMadeOnTheUiThreadAndAUnityAdInitializesFirst()
    {
        // Session reset isInitialized, and no menu ran, so the assertion below shows that
        // showUnityAds initialized Unity Ads and called Show.
        Open("GamePlay");
        Play("click GameController showToastOnUiThread Well done", "click GameController showUnityAds menu");
        Assert.Contains("android: currentActivity.runOnUiThread(showToast)", output.ToString());
        Assert.Contains("GameController (GamePlayController): Running on UI thread", output.ToString());
        Assert.Contains("android: android.widget.Toast.makeText(currentActivity.getApplicationContext(), java.lang.String(Well done), 0).show()", output.ToString());
        Assert.Contains("ads: Show()", output.ToString());
        Assert.True(Advertisement.isInitialized);
    }

    [Fact]
    public void TheShopsVideoSaysSoWhenNoVideoIsReady()
    {
        Open("Shop");
        // Ads are not initialized here, so no video is ready; the shop gives the not-ready toast
        // and no coins.
        Play("click ShopManager OnClickVideo");
        Assert.Contains("android: currentActivity.showToast(Cannot load Video. Try later!)", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
    }
}
