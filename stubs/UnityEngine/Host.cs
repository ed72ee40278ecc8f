// Host calls for the stand-in: not Unity's. What the start (example/) and the tests do in the
// engine's place: register and load scenes, run frames, set the next frame's input, the ad
// viewer's result and persistentDataPath, keep prefabs out of the scene, and read what is there.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Host
    {
        public static void Register(string scene, Action build) => Engine.scenes[scene] = build;
        /// <summary>Builds that scene now, in place of the one that is there.</summary>
        public static void Load(string scene)
        {
            Engine.load = scene;
            Engine.Build();
        }
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }
        public static void Seconds(float seconds) => Frames((int)Math.Round(seconds / Engine.Step));
        /// <summary>The mouse (a touch) goes down, or up, at that screen point on the next frame.</summary>
        public static void Mouse(bool down, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            if (down) Input.down = true;
            else Input.up = true;
        }
        /// <summary>The key is down on the next frame.</summary>
        public static void Key(KeyCode key) => Input.key = key;
        /// <summary>How the viewer ends the next video.</summary>
        public static ShowResult Viewer { set => Engine.viewer = value; }
        public static void DataPath(string path)
        {
            Directory.CreateDirectory(path);
            Application.persistentDataPath = path;
        }
        /// <summary>An object kept out of the scene: not updated, not found, only copied by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            Engine.objects.Remove(prefab);
            return prefab;
        }
        public static string Scene => Engine.scene;
        public static IEnumerable<GameObject> Objects => Engine.Live();
        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.prefs;
        /// <summary>Empties PlayerPrefs and puts time, input, ads and Random back as at the process's start.</summary>
        public static void Reset()
        {
            PlayerPrefs.prefs.Clear();
            Advertisement.isInitialized = false;
            Engine.viewer = ShowResult.Finished;
            Time.timeScale = 1;
            Input.down = Input.up = false;
            Input.key = null;
            Random.InitState(0);
        }
    }
}
