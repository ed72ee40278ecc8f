// Stand-in for Unity's UI (UnityEngine.UI), scene loading (UnityEngine.SceneManagement), 2D sprite
// namespace (UnityEngine.U2D) and the Unity Ads service (UnityEngine.Advertisements), with only the
// members that src/ calls. The ads service shows no video: the viewer's result is set by the host.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene that the host registered under that name, at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.load = sceneName;
    }
}

namespace UnityEngine.U2D
{
    // src/ imports this namespace and uses none of its types.
    sealed class SpriteAtlas { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }
        public static void Initialize(string gameId, bool testMode = false) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized;
        public static void Show() => Console.WriteLine("ads: Show()");
        /// <summary>Reports how the viewer ended the video (Finished unless the host set otherwise for it).</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            var result = Engine.viewer;
            Engine.viewer = ShowResult.Finished;
            Console.WriteLine("ads: Show(" + placementId + "): " + result);
            options.resultCallback(result);
        }
    }
}
