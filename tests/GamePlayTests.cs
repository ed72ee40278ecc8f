/*
 * Drives the GamePlay scene through the session helpers. Each test's constructor opens the menu,
 * clicks Play and runs one frame, and most tests then release a tap to leave the help screen.
 * Items are placed by copying the prefabs that the ObstructionsBlue or ObstructionsRed controller
 * holds. Time passes by frames or "wait" commands. Assertions read positions, game state,
 * PlayerPrefs and the captured console output. Active uses GameObject.Find, so a hidden screen and
 * a removed object both count as absent.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GamePlayTests : Session
{
    /// <summary>
    /// The four x positions every spawned item is checked against; the cars start at ±1.85, close
    /// to the outer two.
    /// </summary>
    static readonly float[] lanes = { -1.84f, -0.61f, 0.6852159f, 1.9152159f };

    public GamePlayTests()
    {
        Open("Menu");
        Play("click MenuManager OnClickPlay");
        // SceneManager.LoadScene only records the scene name, and the GamePlay scene is built when
        // a frame runs, so this frame is what makes the controller and cars findable.
        Host.Frames(1);
    }

    /// <summary>
    /// Looked up again on each use, so after a reload it returns the new scene's controller; the
    /// reload test keeps one reference to see the old one removed.
    /// </summary>
    static GamePlayController Game => Get<GamePlayController>("GameController");
    static Transform BlueCar => GameObject.Find("BlueCar").transform;
    static Transform Road => GameObject.Find("Bg1").transform;

    /// <summary>Releasing a tap leaves the help screen.</summary>
    static void Start() => Play("tap 800 900");

    /// <summary>Puts one of the road's items (coin, gas, trap1) at a point, as ObsController spawns it.</summary>
    static GameObject Spawn(Func<ObsController, GameObject> item, float x, float y) =>
        Object.Instantiate(item(Get<ObsController>("ObstructionsBlue")), new Vector3(x, y, 0), Quaternion.identity);

    /// <summary>
    /// Turns the x axis by the rotation and takes its y part, which is the sine of the angle for a
    /// rotation about z only: 0 is level, and 0.3 is about 17°.
    /// </summary>
    static float Tilt(Transform t) => (t.rotation * new Vector3(1, 0, 0)).y;

    [Fact]
    public void TheHelpShowsUntilATapIsReleased()
    {
        Assert.True(Active("HowToPlay"));
        Host.Mouse(true, 800, 900);
        Host.Frames(1);
        // Pressing alone does not start play; the state changes only once the release is seen.
        Assert.Equal(GamePlayController.PRE_PLAYING, Game.getState());
        Host.Mouse(false, 800, 900);
        Host.Frames(1);
        Assert.False(Active("HowToPlay"));
        Assert.Equal(GamePlayController.PLAYING, Game.getState());
        Assert.True(Game.isAlive);
        // The press during the help screen left the blue car at its starting x.
        Assert.Equal(1.85f, BlueCar.position.x);
    }

    [Fact]
    public void SetButtonPlayStartsPlayAfterItsWait()
    {
        Play("click GameController SetButtonPlay");
        Assert.Equal(GamePlayController.PRE_PLAYING, Game.getState());
        // 0.2 s covers the button's delay before play starts.
        Play("wait 0.2");
        Assert.Equal(GamePlayController.PLAYING, Game.getState());
        Assert.True(Game.isAlive);
    }

    [Fact]
    public void ATapInACarsHalfMovesThatCarToItsOtherLaneTiltedWithItsParticle()
    {
        Start();
        Host.Mouse(true, 800, 900);
        // Three frames into the move the car already leans by more than about 17°.
        Host.Frames(3);
        Assert.True(Tilt(BlueCar) > 0.3f);
        Play("wait 0.4");
        // By 0.4 s the move is over: the car is between 0.5 and 0.65, at its row y -3, upright,
        // with its particle at the same x, and the red car is still at -1.85.
        Assert.InRange(BlueCar.position.x, 0.5f, 0.65f);
        Assert.Equal(-3f, BlueCar.position.y);
        Assert.Equal(0f, Tilt(BlueCar), 3);
        Assert.Equal(BlueCar.position.x, GameObject.Find("BlueParticle").transform.position.x);
        Assert.Equal(-1.85f, GameObject.Find("RedCar").transform.position.x);

        // A tap at x 200 falls in the other half of the screen and moves the red car the mirrored
        // way.
        Play("tap 200 900", "wait 0.4");
        Assert.InRange(GameObject.Find("RedCar").transform.position.x, -0.65f, -0.5f);
        Assert.Equal(GameObject.Find("RedCar").transform.position.x, GameObject.Find("RedParticle").transform.position.x);
    }

    [Fact]
    public void ATapMidMoveTurnsTheCarBack()
    {
        Start();
        // The second tap comes while the car is still moving, and 0.4 s later the car is back
        // between its start 1.85 and 2.
        Play("tap 800 900", "tap 800 900", "wait 0.4");
        Assert.InRange(BlueCar.position.x, 1.85f, 2f);
    }

    [Fact]
    public void ItemsSpawnInTheLanesAndMoveDownWhileTheRoadScrollsAndTheBackdropFitsTheCamera()
    {
        Start();
        // 3 s is long enough for both hazards, whose names start with Hazard, and other items to
        // appear.
        Play("wait 3");
        var items = new[] { "Coin", "Gas", "Trap", "runTrap" }.SelectMany(GameObject.FindGameObjectsWithTag).ToList();
        Assert.Contains(items, i => i.name.StartsWith("Hazard"));
        Assert.Contains(items, i => !i.name.StartsWith("Hazard"));
        Assert.All(items, i => Assert.Contains(lanes, x => Math.Abs(x - i.transform.position.x) < 0.01f));
        // Every item is within 0.01 of a lane and below y 5.58.
        Assert.All(items, i => Assert.True(i.transform.position.y < 5.58f));
        Assert.True(Road.position.y < 0);
        var backdrop = Get<SpriteRenderer>("Backdrop").bounds.size;
        // 5.625 by 10 is a 9:16 shape.
        Assert.Equal(5.625f, backdrop.x, 3);
        Assert.Equal(10f, backdrop.y, 3);
    }

    [Fact]
    public void TheSpeedRisesWithTheScoreToItsFloor()
    {
        Start();
        // sorcer holds the score; at 15 the speed value is 0.7 and at 40 it is 0.4.
        Game.sorcer = 15;
        Assert.Equal(0.7f, Game.getSpeed(), 3);
        Game.sorcer = 40;
        Assert.Equal(0.4f, Game.getSpeed(), 3);
        var y = Road.position.y;
        Host.Frames(1);
        // At that speed one frame moves the road down by 0.125.
        Assert.Equal(y - 0.125f, Road.position.y, 3);
    }

    [Fact]
    public void ARoadTilePastTheBottomWrapsToTheTop()
    {
        Start();
        // One frame's scroll carries the tile from -19.15 past the bottom, and the expected y is
        // written as 57.51 - 19.2, that is 38.31.
        Road.position = new Vector3(0, -19.15f, 0);
        Host.Frames(1);
        Assert.Equal(57.51f - 19.2f, Road.position.y, 3);
    }

    [Fact]
    public void AnItemIsRemovedAtTheDestroyLine()
    {
        Start();
        // No car is in lanes[2], so nothing picks the coin up, and 0.4 s of falling from -5.9
        // reaches the line; the test sees a removed object as equal to null.
        var coin = Spawn(o => o.coin, lanes[2], -5.9f);
        Play("wait 0.4");
        Assert.True(coin == null);
    }

    [Fact]
    public void ACoinAddsACoinAndAPointWithTheSoundAndAnEffectThatIsRemoved()
    {
        Start();
        // Placed in the blue car's lane, 1.5 above its row at -3, so the car meets it within 0.3
        // s.
        Spawn(o => o.coin, 1.85f, -1.5f);
        Play("wait 0.3");
        Assert.Equal(1, Game.coin);
        Assert.Equal(1, Game.sorcer);
        Assert.True(Game.audioSound.isPlaying);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Coin"));
        // The pickup effect is a clone found by name, and one more second removes it.
        Assert.True(Active("BlueBreak(Clone)"));
        Play("wait 1");
        Assert.False(Active("BlueBreak(Clone)"));
    }

    [Fact]
    public void MusicButtonsDecideThePickupSoundAndSoundButtonsSwitchTheTrackAfterTheirWait()
    {
        Start();
        // With Music at 1 the pickup is silent; this gas is on the red side and adds a point but
        // no coin.
        Play("click GameController setButtonOnMusic");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Spawn(o => o.gas, -1.85f, -1.5f);
        Play("wait 0.3");
        Assert.Equal(1, Game.sorcer);
        Assert.Equal(0, Game.coin);
        Assert.True(Active("RedBreak(Clone)"));
        Assert.False(Game.audioSound.isPlaying);
        Play("click GameController setButtonOffMusic");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));

        // The sound buttons switch the background track only after a delay between 0.4 and 0.6 s;
        // with Sound at 1 the track stops.
        Play("click GameController setButtonOnSound", "wait 0.4");
        Assert.True(Game.audioBackground.isPlaying);
        Play("wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.False(Game.audioBackground.isPlaying);
        // Escape pauses the run first, so this checks that the track still switches back during
        // the pause.
        Play("key Escape", "click GameController setButtonOffSound", "wait 0.6");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.True(Game.audioBackground.isPlaying);
    }

    [Fact]
    public void TheFirstDeathOffersAVideoThatResumesAndTheSecondEndsTheGame()
    {
        Start();
        // Score and coins are set by hand so the end screen and stored values can be checked; the
        // gas in another lane shows that a death clears the road.
        Game.sorcer = 5;
        Game.coin = 3;
        var gas = Spawn(o => o.gas, lanes[2], 3);
        Spawn(o => o.trap1, 1.85f, -1.5f);
        Play("wait 0.3");
        Assert.True(Active("PlayAgainScreen"));
        Assert.Equal(GamePlayController.TRY_AGAIN, Game.getState());
        Assert.True(gas == null);

        // The host's viewer result is Finished by default, so the video resumes play.
        Play("click GameController clickWatchVideo");
        Assert.False(Active("PlayAgainScreen"));
        Assert.Equal(GamePlayController.PLAYING, Game.getState());

        Spawn(o => o.trap1, 1.85f, -1.5f);
        Play("wait 0.3");
        // The second death goes straight to game over with no video offer and no showAds call;
        // score 5 becomes the high score, the 3 coins are stored, and ObstructionsBlue is no
        // longer found.
        Assert.True(Active("GameOverScreen"));
        Assert.Equal(GamePlayController.GAMEOVER, Game.getState());
        Assert.Equal("5", Get<Text>("GameOverScore").text);
        Assert.Equal("5", Get<Text>("HighScore").text);
        Assert.Equal(5, PlayerPrefs.GetInt("High"));
        Assert.Equal(3, PlayerPrefs.GetInt("coin"));
        Assert.False(Active("ObstructionsBlue"));
        Assert.DoesNotContain("showAds()", output.ToString());
    }

    [Fact]
    public void NoEndsTheGameWithTheAdAndAStoredHighScoreThatIsNotBeatenStays()
    {
        // The stored high of 9 beats the score 5, so it stays on screen and in PlayerPrefs.
        PlayerPrefs.SetInt("High", 9);
        Start();
        Game.sorcer = 5;
        Spawn(o => o.trap1, 1.85f, -1.5f);
        // closeVideo declines the video, ends the game and makes the Android showAds call.
        Play("wait 0.3", "click GameController closeVideo");
        Assert.True(Active("GameOverScreen"));
        Assert.False(Active("PlayAgainScreen"));
        Assert.Equal("9", Get<Text>("HighScore").text);
        Assert.Equal(9, PlayerPrefs.GetInt("High"));
        Assert.Contains("android: currentActivity.showAds()", output.ToString());
        // Escape after the game ends leaves the state at GAMEOVER.
        Play("key Escape");
        Assert.Equal(GamePlayController.GAMEOVER, Game.getState());
    }

    [Fact]
    public void AGasThatReachesTheLineEndsTheRunWithAnEffectThatIsRemoved()
    {
        Start();
        // No car is in lanes[2], so this gas is missed and reaches the line from -3.8 within 0.2
        // s; it is hidden rather than removed, so the reference still reads activeSelf.
        var gas = Spawn(o => o.gas, lanes[2], -3.8f);
        Play("wait 0.2");
        Assert.Equal(GamePlayController.TRY_AGAIN, Game.getState());
        Assert.False(gas.activeSelf);
        Assert.True(Active("BlueCircle(Clone)"));
        Assert.False(Active("RedCircle(Clone)"));
        Play("wait 1.5");
        Assert.False(Active("BlueCircle(Clone)"));
        // A red-side gas crossing after the run ended still shows its own RedCircle effect.
        Object.Instantiate(Get<ObsController>("ObstructionsRed").gas, new Vector3(lanes[1], -4.5f, 0), Quaternion.identity);
        Host.Frames(2);
        Assert.True(Active("RedCircle(Clone)"));
    }

    [Fact]
    public void ASkippedOrFailedVideoOnlyShowsAToast()
    {
        Start();
        Spawn(o => o.trap1, 1.85f, -1.5f);
        // Each "ad" command sets the result for one video only, since Advertisement.Show puts the
        // viewer back to Finished; the two toasts differ only by the final period, and both must
        // appear while the screen and state stay.
        Play("wait 0.3", "ad Skipped", "click GameController clickWatchVideo", "ad Failed", "click GameController clickWatchVideo");
        Assert.Contains("android: currentActivity.showToast(You must watch full video to get coin.)", output.ToString());
        Assert.Contains("android: currentActivity.showToast(You must watch full video to get coin)", output.ToString());
        Assert.True(Active("PlayAgainScreen"));
        Assert.Equal(GamePlayController.TRY_AGAIN, Game.getState());
    }

    [Fact]
    public void PauseByButtonOrBackKeyStopsPlayAndResumeGoesOn()
    {
        Start();
        Play("click GameController setButtonPause");
        Assert.True(Active("PauseScreen"));
        Assert.False(Active("ButtonPause"));
        Assert.Equal(GamePlayController.PAUSE, Game.getState());
        var y = Road.position.y;
        // While paused, a tap and 0.2 s change neither the road's y nor the car's x.
        Play("tap 800 900", "wait 0.2");
        Assert.Equal(y, Road.position.y);
        Assert.Equal(1.85f, BlueCar.position.x);

        Play("click GameController setButtonResume");
        Assert.False(Active("PauseScreen"));
        Assert.True(Active("ButtonPause"));
        Assert.Equal(GamePlayController.PLAYING, Game.getState());

        // The back key also pauses, setting timeScale to 0; resume sets it back to 1.
        Play("key Escape");
        Assert.Equal(GamePlayController.PAUSE, Game.getState());
        Assert.Equal(0, Time.timeScale);
        Play("click GameController setButtonResume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GamePlayController.PLAYING, Game.getState());
    }

    [Fact]
    public void HomeSavesCoinsAndGoesToMenuAndReloadPlaysAgain()
    {
        Start();
        // Escape pauses first, so timeScale is 0 when Home is clicked; the test checks it is put
        // back to 1 and the coins are saved.
        Play("key Escape");
        Game.coin = 7;
        Play("click GameController setButtonHome");
        Assert.Equal("Menu", Host.Scene);
        Assert.Equal(7, PlayerPrefs.GetInt("coin"));
        Assert.Equal(1, Time.timeScale);

        Play("click MenuManager OnClickPlay", "tap 800 900", "key Escape");
        // Keeps the old controller; after the reload it equals null, the Play pref is 1 and the
        // help screen shows again.
        var game = Game;
        Play("click GameController SetButtonReload", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Play"));
        Assert.True(game == null);
        Assert.Equal("GamePlay", Host.Scene);
        Assert.True(Active("HowToPlay"));
    }

    [Fact]
    public void ShareSavesAPngOfTheScreenAndSendsAShareIntent()
    {
        // Old PNGs are deleted so Single() below finds exactly the one this press writes.
        foreach (var old in Directory.GetFiles(data, "*.png")) File.Delete(old);
        var share = GameObject.Find("ButtonShare");
        // The button stays disabled until the next frame, by which time the picture has been
        // written.
        share.SendMessage("ButtonShare");
        Assert.False(share.GetComponent<Button>().enabled);
        Host.Frames(1);
        Assert.True(share.GetComponent<Button>().enabled);
        var file = Directory.GetFiles(data, "*.png").Single();
        var png = File.ReadAllBytes(file);
        // Compares the first four bytes of the PNG signature and the eight bytes at offset 16,
        // which hold the IHDR width and height.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 4, 56, 0, 0, 7, 128 }, png.Take(4).Concat(png.Skip(16).Take(8)));
        Assert.Contains("putExtra(EXTRA_STREAM, androidx.core.content.FileProvider.getUriForFile(currentActivity, "
            + Application.identifier + ".fileprovider, java.io.File(" + file + ")))", output.ToString());
        Assert.DoesNotContain("file://", output.ToString());
        Assert.Contains("android: currentActivity.startActivity(", output.ToString());
    }
}
