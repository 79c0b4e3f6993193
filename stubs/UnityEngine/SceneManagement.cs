// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and
// UnityEngine.AsyncOperation: build scenes are the host's Engine.AddScene methods. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// LoadScene builds the scene before it returns in this stub, unlike Unity, where a scene given
    /// to LoadScene loads in the next frame.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
        public bool isLoaded;
    }

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;
    }

    public static class SceneManager
    {
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly List<(SceneData scene, AsyncOperation operation, int frame, LoadSceneMode mode)> pending =
            new List<(SceneData, AsyncOperation, int, LoadSceneMode)>();

        public static Scene GetActiveScene() => new Scene { data = Engine.active };

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            Engine.active = scene.data;
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= loaded.Count)
                throw new ArgumentException("Index " + index + " is out of range of the loaded scenes");
            return new Scene { data = loaded[index] };
        }

        public static Scene GetSceneByName(string name) => new Scene { data = loaded.FirstOrDefault(s => s.name == name) };

        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene { data = loaded.FirstOrDefault(s => s.buildIndex == buildIndex) };

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var scene = Open(Engine.buildScenes.FindIndex(s => s.name == name));
            if (mode == LoadSceneMode.Single)
                UnloadAllBut(scene);
            Build(scene);
            if (mode == LoadSceneMode.Single)
                Engine.active = scene;
        }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) =>
            LoadSceneAsync(Engine.buildScenes.FindIndex(s => s.name == name), mode);

        /// <summary>Done during a later frame; null for a scene that is not in the build.</summary>
        public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode)
        {
            if (buildIndex < 0 || buildIndex >= Engine.buildScenes.Count)
                return null;
            var operation = new AsyncOperation { progress = 0.9f };
            pending.Add((Open(buildIndex), operation, Engine.frameCount, mode));
            return operation;
        }

        internal static void CompleteLoads()
        {
            foreach (var load in pending.Where(p => p.frame < Engine.frameCount).ToList())
            {
                pending.Remove(load);
                if (load.mode == LoadSceneMode.Single)
                    UnloadAllBut(load.scene);
                Build(load.scene);
                load.operation.progress = 1f;
                load.operation.isDone = true;
            }
        }

        /// <summary>The scene's objects go at once.</summary>
        public static bool UnloadScene(string name)
        {
            var scene = loaded.FirstOrDefault(s => s.name == name);
            if (scene != null)
                Unload(scene);
            return scene != null;
        }

        /// <summary>
        /// UnloadSceneAsync unloads at once and returns an operation that is already done in this
        /// stub, unlike Unity, where the unload is finished over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.data != null)
                Unload(scene.data);
            return new AsyncOperation { isDone = true, progress = 1f };
        }

        static SceneData Open(int buildIndex)
        {
            if (buildIndex < 0)
                throw new ArgumentException("Scene is not in the build");
            var scene = new SceneData { name = Engine.buildScenes[buildIndex].name, buildIndex = buildIndex };
            loaded.Add(scene);
            return scene;
        }

        /// <summary>Creates the scene's objects, then runs Awake as when Unity loads a scene.</summary>
        static void Build(SceneData scene)
        {
            Engine.building = scene;
            Engine.buildScenes[scene.buildIndex].build?.Invoke();
            Engine.building = null;
            scene.isLoaded = true;
            foreach (var go in Engine.objects.Where(o => o.transform.parent is null && o.scene == scene).ToList())
                Engine.Awaken(go);
        }

        static void UnloadAllBut(SceneData keep)
        {
            foreach (var scene in loaded.Where(s => s != keep).ToList())
                Unload(scene);
        }

        static void Unload(SceneData scene)
        {
            loaded.Remove(scene);
            scene.isLoaded = false;
            foreach (var go in Engine.objects.Where(o => o.root.scene == scene).ToList())
                Engine.DestroyNow(go);
            if (Engine.active == scene)
                Engine.active = loaded.FirstOrDefault(s => s.isLoaded);
        }
    }
}
