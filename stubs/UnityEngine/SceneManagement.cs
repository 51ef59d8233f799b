// Stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.Events and namespaces only imported): scenes built by host-registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity scene loading: LoadScene only records the index. LoadPending later destroys
    /// root objects not kept by DontDestroyOnLoad, runs the builder registered for that index,
    /// activates the scene and raises sceneLoaded.
    /// </summary>
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int? pending;
        static int active = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: the code that builds a scene's objects (what a Unity scene file holds).</summary>
        public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        /// <summary>Takes effect at the start of the next Engine.Frame.</summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            foreach (var go in Engine.objects.ToArray())
                if (!go.engDestroyed && go.transform.parent == null && !go.dontDestroy) Object.DestroyImmediate(go);
            Engine.building++;
            try { builders[index](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.building--; }
            active = index;
            Engine.ActivateScene();
            try { sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Reset() { builders.Clear(); pending = null; active = -1; sceneLoaded = null; }
    }
}

namespace UnityEngine.UI { class NamespacePlaceholder { } }
namespace UnityEngine.Rendering { class NamespacePlaceholder { } }
namespace UnityEngine.SocialPlatforms { class NamespacePlaceholder { } }
namespace UnityEngine.SocialPlatforms.GameCenter { class NamespacePlaceholder { } }
