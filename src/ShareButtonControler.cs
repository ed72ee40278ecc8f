/*
 * Captures the screen to a PNG in the app's persistent folder and, outside the editor, offers it
 * to other Android apps through a send chooser. ButtonShare disables the button and starts the
 * ShareScreenshot coroutine unless one is already running. The coroutine's finally block clears
 * the flag and re-enables the button whether the capture and share succeed or throw.
 */
using System;
using System.IO;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class ShareButtonControler : MonoBehaviour 
{

    private bool isProcessing = false;
    public Button buttonShare;
    public void ButtonShare()
    {
        buttonShare.enabled= false;    
        if (!isProcessing) {
            StartCoroutine(ShareScreenshot());
        }
    }
    public IEnumerator ShareScreenshot() {
        isProcessing = true;

        // ReadPixels has to wait until the frame has finished rendering, or it would copy an
        // incomplete buffer.
        yield return new WaitForEndOfFrame();

        try {
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            Destroy(screenTexture);

            // Names have one-second resolution, so two shares within the same second write the
            // same file.
            string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
            File.WriteAllBytes(destination, dataToSave);

            if (!Application.isEditor) {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

                // A file:// URI may not leave the app, so the file goes out through the FileProvider that
                // Plugins/Android declares, and the receiver is granted reading it.
                AndroidJavaClass providerClass = new AndroidJavaClass("androidx.core.content.FileProvider");
                AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", destination);
                // The authority has to equal the one the declared FileProvider uses, the
                // application id plus .fileprovider.
                AndroidJavaObject uriObject = providerClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", fileObject);
                intentObject.Call<AndroidJavaObject>("addFlags", intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));

                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                intentObject.Call<AndroidJavaObject>("setType", "image/png");

                AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "I love Dino");
                // The chooser is started from the current Unity activity, which supplies the
                // Android context it needs.
                currentActivity.Call("startActivity", chooser);
            }
        } finally {
            isProcessing = false;
            buttonShare.enabled = true;
        }
    }
}
