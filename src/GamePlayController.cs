/*
 * Runs one game session and is the shared hub that the cars, spawners and movers reach through
 * getInstance. A state number moves from PRE_PLAYING to PLAYING on the first tap, and to PAUSE,
 * TRY_AGAIN or GAMEOVER through the back key, UI buttons, ads and GameOver. The first GameOver
 * clears the road and offers a retry by rewarded ad. The second death, or declining the retry,
 * ends the run, saves coins and the high score, and sets flag so the background and obstacle
 * movers remove themselves. getSpeed turns the score into the divisor that the movers and spawners
 * use for pace.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Within these files this is assigned only in Update, so callers can get null before this
    /// object's first Update; the other scripts check for that.
    /// </summary>
    public static GamePlayController instance;

    public const int PLAYING = 1;
    public const int PRE_PLAYING = 2;
    public const int PAUSE = 3;
    public const int GAMEOVER = 4;
    public const int TRY_AGAIN = 5;

    public AudioSource audioBackground, audioSound;
    /// <summary>
    /// Set to 1 only when the run finally ends. BgController and ObstructionsControlle then remove
    /// themselves, and pausing is blocked.
    /// </summary>
    public float flag;
    GameObject ObsBlue, ObsRed;
    public GameObject HowToPlay;
    public GameObject GameOverScreen;
    public GameObject PauseScreen;
    public GameObject PlayAgainSceen;
    public GameObject ButtonPause;
    public GameObject ButtonResume;
    public bool isAlive;
    // Bien
  
    public int sorcer;
    /// <summary>
    /// coin is the saved total, loaded in Start and written back on the final game over or on Home.
    /// The run score in sorcer starts at 0.
    /// </summary>
    public int coin;
    
    public Text countText;
    public Text gameoverScore;
    public Text hightScore;
    public Text coinText;
   
    public float speed;

    string toastString;
    string input;
    /// <summary>
    /// These are set only on Android, in Start, and showToastOnUiThread depends on them.
    /// </summary>
    AndroidJavaObject currentActivity;
    AndroidJavaClass UnityPlayer;
    AndroidJavaObject context;

    public static GamePlayController getInstance() {
        return instance;
    }
    
    // Start is called before the first frame update
    void Start()
    {
      
        IsGameStartedForTheFirstTime();
        
        firstDie = true;
        isClickNo = false;
        HowToPlay.SetActive(true);
        // Nothing moves or spawns in PRE_PLAYING, because the movers and ObsController wait for
        // PLAYING; the first tap in Update leaves this state.
        gameState = PRE_PLAYING;
        // Sound 0 means background music on, while the Music key gates the crash and ok clips.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            audioBackground.loop = true;
            audioBackground.enabled = true;
        }
        else
        {
            audioBackground.enabled = false;
        }
        PauseScreen.SetActive(false);
        
        sorcer = 0;
        coin = PlayerPrefs.GetInt("coin", 0);
        
        speed = 1f;
        // Kept so the final GameOver can destroy both spawners and stop their coroutines.
        ObsBlue = GameObject.Find("ObstructionsBlue");
        ObsRed = GameObject.Find("ObstructionsRed");
        if (Application.platform == RuntimePlatform.Android)
        {
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        }
    }
    /// <summary>
    /// Seeds the settings keys once. Only the presence of the marker key is checked, not its value.
    /// </summary>
    void IsGameStartedForTheFirstTime()
    {
        if (!PlayerPrefs.HasKey("IsGameStartedForTheFirstTime"))
        {
            PlayerPrefs.SetInt("High", 0);
            
            PlayerPrefs.SetInt("Play", 0);
            PlayerPrefs.SetInt("Music", 0);
            PlayerPrefs.SetInt("Sound", 0);
            PlayerPrefs.SetInt("IsGameStartedForTheFirstTime", 0);
        }
    }
    // Update is called once per frame
    void Update()
    {
        instance = this;
        // The labels are refreshed every frame from the fields that the car scripts change.
        countText.text = "" + sorcer;
        coinText.text = "" + coin;
        // Nhấn chuột để biến mất vật thể
        if (gameState == PRE_PLAYING)
        {
            if (Input.GetMouseButtonUp(0))
            {
                HowToPlay.SetActive(false);
                isAlive = true;
                gameState = PLAYING;
            }
            else
            {
                // Returns before the back-key check, so the game cannot be paused until the first
                // tap.
                return;
            }
            
        }
        if (Input.GetKeyDown(KeyCode.Escape) && flag != 1)
        {
            // The back key also stops time, unlike setButtonPause; setButtonResume restores
            // timeScale.
            Time.timeScale = 0;
            PauseScreen.SetActive(true);
            ButtonPause.SetActive(false);
            gameState = PAUSE;
        }
    }

    public void showToastOnUiThread(string toastString)
    {
        // The text is passed through a field because the AndroidJavaRunnable callback takes no
        // arguments.
        this.toastString = toastString;
        this.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
    }

    private void showToast()
    {
        Debug.Log(this + ": Running on UI thread");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", this.toastString);
        AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
        toast.Call("show");
        
    }
    
    public void GameOver()
    {
        if (audioBackground.isPlaying)
        {
            audioBackground.enabled = false;
        }
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            audioSound.PlayOneShot(crash);
        }
        // firstDie gives one retry per session.
        if (firstDie)
        {
            firstDie = false;
            PlayAgainSceen.SetActive(true);
            gameState = TRY_AGAIN;
            // Every gas and trap object is removed, so a resumed run does not meet the hazard that
            // ended it.
            destroyGameObject("Gas");
            destroyGameObject("Trap");
            destroyGameObject("runTrap");
        }
        else
        {
            // This path is reached on the second death or through closeVideo. Setting flag to 1
            // and isAlive to false stops the movers and spawners.
            flag = 1;
            isAlive = false;
            Destroy(ObsBlue);
            Destroy(ObsRed);
            // Example: with a saved High of 12 and sorcer of 15, 15 is stored and shown; with
            // sorcer of 9, the label shows the stored 12.
            if (PlayerPrefs.GetInt("High") < sorcer)
            {
                PlayerPrefs.SetInt("High", sorcer);
                hightScore.text = "" + sorcer;
            }
            else
            {
                hightScore.text = PlayerPrefs.GetInt("High")+ "";
            }
            PlayerPrefs.SetInt("coin", coin);
            GameOverScreen.SetActive(true);
           
            gameoverScore.text = "" + sorcer;
            
            gameState = GAMEOVER;
            // Ads follow only when the player declined the retry through closeVideo.
            if (isClickNo)
            {
           
                StaticInterop.showAds();
            }    
           
        }
    }
    public void showUnityAds(string message)
    {
       
        // Initializes first when needed and the platform supports ads; if neither holds, nothing
        // is shown.
        if (Advertisement.isInitialized)
        {
            Advertisement.Show();
        }
        else if (Advertisement.isSupported)
        {
            Advertisement.Initialize(initAds.gameId);
            Advertisement.Show();
        }
    }
    void destroyGameObject(string tag)
    {
        GameObject[] objsWithTag = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject item in objsWithTag)
        {
            Destroy(item);
        }
    }
    public void GameTrue()
    {
        if(!audioSound.isPlaying)
        {
            if (PlayerPrefs.GetInt("Music") == 0)
            {
                audioSound.PlayOneShot(ok);
            }
        }
    }
    bool firstDie;
    bool isClickNo;
    public float getSpeed()
    {
        // Falls by 0.02 per point and stays at 0.4 from 30 points on. Example: a sorcer of 10
        // gives 0.8. The movers divide by this value, so the scroll step grows as it shrinks.
        speed = 1 - sorcer / 50f;
        if (speed < 0.4f)
        {
            speed = 0.4f;
        }
        return speed;
    }
    int gameState;

    public void SetButtonPlay()
    {
        StartCoroutine(GamePlay());
    }
    IEnumerator GamePlay()
    {
        // isAlive and PLAYING are set only after a 0.2 s wait in scaled time.
        yield return new WaitForSeconds(0.2f);
        isAlive = true;
        gameState = PLAYING;
    }

    public void SetButtonReload()
    {
        // As with Home, time is restarted in case the back key paused it, so the wait can end.
        Time.timeScale = 1;
        StartCoroutine(Reload());
    }
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(0.5f);
        PlayerPrefs.SetInt("Play", 1);
        SceneManager.LoadScene("GamePlay");
    }
    public void setButtonHome()
    {
        // Coins are saved before leaving because the next GamePlay Start reads them back. The
        // scene load takes effect at the end of the frame, after timeScale is reset.
        PlayerPrefs.SetInt("coin", coin);
 
        SceneManager.LoadScene("Menu");
        Time.timeScale = 1;
    }

    public void clickWatchVideo()
    {
        ShowRewardedAd();
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {

            // HandleShowResult runs when the ad closes.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            StaticInterop.showToast("Cannot load Video. Try later!");
        }
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
              
                // Finished resumes the same run from TRY_AGAIN. isAlive was never cleared on the
                // first death, so the spawners restart at once.
                PlayAgainSceen.SetActive(false);

                gameState = PLAYING;
                // Reward the user for watching the ad to completion.
                break;
            case ShowResult.Skipped:
                // Do not reward the user for skipping the ad.

                StaticInterop.showToast("You must watch full video to get coin.");

                break;
            case ShowResult.Failed:

                StaticInterop.showToast("You must watch full video to get coin");

                break;
        }
    }

    public void closeVideo()
    {
        // isClickNo makes the final game over show ads. firstDie is already false, so GameOver
        // takes the final path.
        isClickNo = true;
        PlayAgainSceen.SetActive(false);
        GameOver();

    }
    public void setButtonOnMusic()
    {
        // Music 1 silences the crash and ok clips, and 0 allows them.
        PlayerPrefs.SetInt("Music", 1);
    }
    public void setButtonOffMusic()
    {
        PlayerPrefs.SetInt("Music", 0);
    }
    public void setButtonOnSound()
    {
        StartCoroutine(OnSound());
    }
    IEnumerator OnSound()
    {
        // The 0.5 s wait uses real time, so it also ends while the back key has stopped time.
        yield return new WaitForSecondsRealtime(0.5f);
        PlayerPrefs.SetInt("Sound", 1);
        audioBackground.enabled = false;
    }
    public void setButtonOffSound()
    {
        StartCoroutine(OffSound());
    }
    IEnumerator OffSound()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        PlayerPrefs.SetInt("Sound", 0);
        audioBackground.enabled = true;
    }

    public void setButtonPause()
    {
        // Only the state changes here and time keeps running; the movers stop because they check
        // for PLAYING.
        if(flag != 1)
        {
            PauseScreen.SetActive(true);
            ButtonPause.SetActive(false);
            gameState = PAUSE;
        }
        
    }
    public void setButtonResume()
    {
        Time.timeScale = 1;
        PauseScreen.SetActive(false);
        ButtonPause.SetActive(true);
        gameState = PLAYING;
    }
    public int getState()
    {
        return gameState;
    }
    public AudioClip ok;
    public AudioClip crash;
}
