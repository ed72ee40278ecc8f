/*
 * Static bridge that calls methods by name on the current Android Unity activity. Each wrapper
 * passes a fixed method name, and at most one string argument, to CallAndroidMethod.
 */
using UnityEngine;

public class StaticInterop
{
    
    public static string userid = "";
    public static string nn = "en";
    public static int count = 0;
    public static void CallAndroidMethod(string methodName)
    {
        // The using blocks dispose the JNI references to the UnityPlayer class and the activity
        // after each call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call(methodName);
            }
        }
    }

    public static void CallAndroidMethod(string methodName, string arg)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call(methodName, arg);
            }
        }
    }

    public static void gotoStore() {
        CallAndroidMethod("gotoStore");
    }
    public static void gotoLeaderBoard(int score) {
        // The score is sent as its decimal string, so the Java side receives one String argument.
        CallAndroidMethod("gotoLeaderBoard", score+"");
    }
    public static void showAds() {   
        CallAndroidMethod("showAds");
    }
    public static void showAdsMenu() {   
        CallAndroidMethod("showAdsMenu");
    }
    public static void ShowRewardedAd() {   
        CallAndroidMethod("ShowRewardedAd");
    }
    public static void test() {   
        CallAndroidMethod("test");
    }
    public static void showToast(string msg){
        CallAndroidMethod("showToast", msg);
    }
    public static void onExit()
    {
        // onExit invokes the activity's showRate method.
        CallAndroidMethod("showRate");
    }
}
