// A plain stand-in for the Unity engine: the frame step that the host calls, time, input, random
// numbers, the log, quitting and scene loading, with only the members that the game's scripts and
// the example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame: pending Starts, a fixed step (FixedUpdate, then physics and trigger enters),
        // Updates, coroutines, then destroys and a pending scene load.
        public static void Step()
        {
            Time.time += Time.deltaTime;
            starts();
            send("FixedUpdate");
            Physics2D.simulate();
            starts();
            send("Update");
            MonoBehaviour.runCoroutines();
            Input.keysDown.Clear();
            Object.DestroyPending();
            SceneManagement.SceneManager.loadPending();
        }

        static void starts()
        {
            foreach (MonoBehaviour behaviour in live())
            {
                if (behaviour.awoken && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.send("Start");
                }
            }
        }

        static void send(string message)
        {
            foreach (MonoBehaviour behaviour in live().Where(behaviour => behaviour.started))
            {
                behaviour.send(message);
            }
        }

        // The behaviours of the active objects, each object's taken when it is reached.
        static IEnumerable<MonoBehaviour> live()
        {
            return GameObject.active().SelectMany(gameObject => gameObject.behaviours());
        }
    }

    // Every frame is one fixed step long.
    public static class Time
    {
        public static readonly float deltaTime = 0.02f;
        internal static float time;
    }

    // The host sets the axes and the keys that are down this frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> keysDown = new HashSet<string>();

        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out float value);
            return value;
        }

        public static bool GetKeyDown(string name)
        {
            return keysDown.Contains(name);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // The upper bound is left out.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        // The build list and what builds a scene's objects: there are no scene files, the host
        // gives both.
        public static string[] sceneNames;
        public static Action<int> build;

        internal static bool loading;
        static int activeIndex = -1, pending = -1;

        // As in Unity, the scene loads at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.IndexOf(sceneNames, sceneName));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeIndex, name = sceneNames[activeIndex] };
        }

        // Every object not kept by DontDestroyOnLoad goes; the new scene's objects are awoken once
        // all of them are built.
        internal static void loadPending()
        {
            if (pending < 0)
            {
                return;
            }
            activeIndex = pending;
            pending = -1;
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                if (!gameObject.kept)
                {
                    gameObject.destroy();
                }
            }
            loading = true;
            build(activeIndex);
            loading = false;
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                if (gameObject.activeSelf)
                {
                    gameObject.awake();
                }
            }
            Object.DestroyPending();
        }
    }
}
