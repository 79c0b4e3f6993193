// Stand-in for the Unity player loop: frames (Start, Update, coroutines, end of frame, pending
// Destroys), Awake, scene building and game time. Engine's public members are the host's (the
// start in example/ and the tests) to play Unity's outer part; the rest serves the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

// The tests read the objects in play, as Unity's editor shows the hierarchy.
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double wakeAt;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> buildScenes = new List<(string, Action)>();
        internal static readonly SceneData dontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
        internal static SceneData active, building;
        internal static int frameCount;
        internal static double time;

        static readonly List<Routine> waiting = new List<Routine>();
        static List<Routine> endOfFrame = new List<Routine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Starts afresh: no objects, scenes, prefs, keys or time.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
                go.destroyed = true;
            objects.Clear();
            buildScenes.Clear();
            SceneManager.loaded.Clear();
            SceneManager.pending.Clear();
            waiting.Clear();
            endOfFrame.Clear();
            pendingDestroy.Clear();
            active = building = null;
            frameCount = 0;
            time = 0;
            Time.deltaTime = 0;
            PlayerPrefs.strings.Clear();
            Input.held.Clear();
            RenderSettings.ambientLight = default;
            VR.VRSettings.enabled = false;
            VR.VRSettings.loadedDeviceName = "";
        }

        /// <summary>Adds a build scene; its build index is its place in the order of adding.</summary>
        public static void AddScene(string name, Action build) => buildScenes.Add((name, build));

        /// <summary>Runs frames of deltaTime until at least the given game time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (double end = time + seconds - 1e-5; time < end;)
                Frame(deltaTime);
        }

        /// <summary>
        /// Unlike Unity's player loop, a frame calls no FixedUpdate, LateUpdate, OnEnable or
        /// OnDisable; only Start, Update and coroutines run, followed by pending destroys.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            SceneManager.CompleteLoads();
            foreach (var behaviour in Running())
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (var behaviour in Running())
                if (behaviour.started && Live(behaviour))
                    Call(behaviour, "Update");
            foreach (var routine in waiting.Where(r => r.frame < frameCount && time >= r.wakeAt - 1e-5).ToList())
                if (waiting.Remove(routine))
                    Step(routine);
            var ending = endOfFrame;
            endOfFrame = new List<Routine>();
            foreach (var routine in ending)
                Step(routine);
            var destroying = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (var obj in destroying)
                DestroyNow(obj);
        }

        static List<MonoBehaviour> Running() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour behaviour) => behaviour.enabled && Alive(behaviour);

        internal static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        /// <summary>Awake for each behaviour not yet awoken on the active objects of the hierarchy.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building != null || !go.activeInHierarchy)
                return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                Awake(behaviour);
            foreach (var child in go.transform.children.ToList())
                Awaken(child.gameObject);
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            var type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method != null && Invoke(method, behaviour, null) is IEnumerator routine)
                StartCoroutine(behaviour, routine);
        }

        internal static object Invoke(MethodInfo method, object target, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a script message escapes Frame and stops the host,
                // whereas Unity logs the exception and goes on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Step(new Routine { owner = owner, body = body });

        static void Step(Routine routine)
        {
            if (!Alive(routine.owner) || !routine.body.MoveNext() || !Alive(routine.owner))
                return;
            routine.frame = frameCount;
            routine.wakeAt = 0;
            switch (routine.body.Current)
            {
                case WaitForEndOfFrame _:
                    endOfFrame.Add(routine);
                    return;
                case WaitForSeconds wait:
                    routine.wakeAt = time + wait.seconds;
                    break;
            }
            waiting.Add(routine);
        }

        static bool Alive(MonoBehaviour owner) => !owner.destroyed && owner.gameObject.activeInHierarchy;

        /// <summary>Stops the coroutines owned by behaviours on this object and its children.</summary>
        internal static void StopCoroutines(GameObject go)
        {
            bool Within(MonoBehaviour owner)
            {
                for (var t = owner.transform; !(t is null); t = t.parent)
                    if (t.gameObject == go)
                        return true;
                return false;
            }
            waiting.RemoveAll(r => Within(r.owner));
            endOfFrame.RemoveAll(r => Within(r.owner));
        }

        internal static void Destroy(Object obj)
        {
            if (obj)
                pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Unlike Unity, destroying here sends no OnDisable or OnDestroy message to the object's
        /// behaviours.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                StopCoroutines(go);
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                go.transform.SetParent(null);
                foreach (var component in go.components)
                    component.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                waiting.RemoveAll(r => r.owner == component);
                endOfFrame.RemoveAll(r => r.owner == component);
            }
            obj.destroyed = true;
        }
    }
}
