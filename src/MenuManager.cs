/*
 * Drives the menu scene. Start sets the music and sound toggles to match saved settings and starts
 * or stops the background audio. The buttons load scenes or hand off to StaticInterop. Each toggle
 * handler swaps which of its two button objects is visible and saves the new value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MenuManager : MonoBehaviour
{
    public GameObject MusicOn;
    public GameObject MusicOff;
    public GameObject SoundOn;
    public GameObject SoundOff;
    public AudioSource audioBackground, audioSound;
    // Start is called before the first frame update
    void Start()
    {
        IsGameStartedForTheFirstTime();
        // Music 0 shows MusicOn, and any other value shows MusicOff.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            MusicOff.SetActive(false);
            MusicOn.SetActive(true);
            
        }
        else
        {
            MusicOff.SetActive(true);
            MusicOn.SetActive(false);
        }
        // Sound 0 shows SoundOn and loops the background track.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            SoundOff.SetActive(false);
            SoundOn.SetActive(true);
            audioBackground.loop = true;
            audioBackground.enabled = true;
        }
        else
        {
            SoundOff.SetActive(true);
            SoundOn.SetActive(false);
            audioBackground.enabled = false;
        }
        StaticInterop.showAdsMenu();
    }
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
    private void Update()
    {
        // On the menu, the back key hands exiting to StaticInterop.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StaticInterop.onExit();
        }
    }
    public void OnClickPlay()
    {
        SceneManager.LoadScene("GamePlay");
    }
    public void OnClickShop()
    {
        SceneManager.LoadScene("Shop");
    }
    public void OnClickRate()
    {
        StaticInterop.gotoStore();
    }
    public void OnClickLeader()
    {
        // Sends the saved high score, or 0 if none was stored.
        StaticInterop.gotoLeaderBoard(PlayerPrefs.GetInt("High", 0));
    }
    public void setButtonOnMusic()
    {
        OnMusic();
    }
    void OnMusic()
    {
        MusicOn.SetActive(false);
        MusicOff.SetActive(true);
        // setButtonOnMusic stores 1, the value Start maps to MusicOff, so the visible objects
        // already match what the next launch will show.
        PlayerPrefs.SetInt("Music", 1);
    }
    public void setButtonOffMusic()
    {
        OffMusic();
    }
    void OffMusic()
    {
        MusicOn.SetActive(true);
        MusicOff.SetActive(false);
        PlayerPrefs.SetInt("Music", 0);
    }
    public void setButtonOnSound()
    {
        OnSound();
    }
    void OnSound()
    {
        SoundOn.SetActive(false);
        SoundOff.SetActive(true);
        PlayerPrefs.SetInt("Sound", 1);
        // Disabling the AudioSource stops the track at once, and OffSound enables it again.
        audioBackground.enabled = false;
    }
    public void setButtonOffSound()
    {
        OffSound();
    }
    void OffSound()
    {
        SoundOn.SetActive(true);
        SoundOff.SetActive(false);
        PlayerPrefs.SetInt("Sound", 0);
        audioBackground.enabled = true;
    }

    
}
