/*
 * Initializes Unity Ads with gameId at scene start on supported platforms, and false turns test
 * mode off.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class initAds : MonoBehaviour
{
    public const string gameId = "YOUR_UNITY_ADS_GAME_ID";
    void Start()
    {
        if (Advertisement.isSupported){
            Advertisement.Initialize(gameId , false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
