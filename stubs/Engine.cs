// A stand-in for the Unity engine (Unity is the host and is not rebuilt here): the frame that the Unity player runs
// (Start, FixedUpdate, physics, Update, invokes, Destroy, scene loads), time, input, the application and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the host (the Unity player, here the example program) uses to drive the scripts.
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        public static bool quitting;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void PressButton(string name)
        {
            buttonsDown.Add(name);
        }

        // Keeps an object and its children out of the scene, as a prefab asset.
        public static void Prefab(GameObject prefab)
        {
            foreach (GameObject gameObject in Hierarchy(prefab))
            {
                gameObject.inScene = false;
                scene.Remove(gameObject);
            }
        }

        // Sets a [SerializeField] private field, as Unity's scene loader does.
        public static void Set(Object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static void Frame()
        {
            EndFrame();
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, null);
            }
            // Runs FixedUpdate exactly once per frame, and not at all at timeScale 0, whereas
            // Unity may run it zero or several times per frame depending on elapsed time.
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    Send(behaviour, "FixedUpdate");
                }
                Physics.Step();
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "Update");
            }
            foreach (Invocation invocation in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                if (invokes.Contains(invocation))
                {
                    invocation.time += invocation.repeat;
                    if (invocation.repeat <= 0)
                    {
                        invokes.Remove(invocation);
                    }
                    Call(invocation.target, invocation.method, null);
                }
            }
            buttonsDown.Clear();
            EndFrame();
        }

        static void EndFrame()
        {
            foreach (GameObject gameObject in destroyed.SelectMany(Hierarchy).ToArray())
            {
                gameObject.inScene = false;
                scene.Remove(gameObject);
            }
            destroyed.Clear();
            invokes.RemoveAll(i => !i.target.gameObject.inScene);
            if (SceneManager.sceneToLoad >= 0)
            {
                SceneManager.activeScene = SceneManager.sceneToLoad;
                SceneManager.sceneToLoad = -1;
                scene.ForEach(o => o.inScene = false);
                scene.Clear();
                invokes.Clear();
                SceneManager.sceneBuilders[SceneManager.activeScene]();
            }
        }

        static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            return root.transform.children.SelectMany(child => Hierarchy(child.gameObject)).Prepend(root);
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            if (!behaviour.enabled || !behaviour.gameObject.inScene || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
            if (message != null)
            {
                Call(behaviour, message, null);
            }
        }

        // Sends a physics message to every behaviour on the object, in component order.
        internal static void Message(GameObject gameObject, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Call(behaviour, message, argument);
            }
        }

        static void Call(MonoBehaviour target, string name, object argument)
        {
            if (!methods.TryGetValue((target.GetType(), name), out MethodInfo method))
            {
                method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(target.GetType(), name)] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Here this is always fixedDeltaTime times timeScale, set by each Frame, whereas Unity
        /// measures the time between frames.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed and read-only here, while in Unity 0.02 is only the default and the value can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Input
    {
        public static float GetAxisRaw(string axisName)
        {
            return Host.axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Host.buttonsDown.Contains(buttonName);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only raises Host.quitting, whereas Unity's call closes the player.
        /// </summary>
        public static void Quit()
        {
            Host.quitting = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error rather than to Unity's log and console.
        /// </summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The host's scene builders, by build index.
        public static readonly List<Action> sceneBuilders = new List<Action>();
        internal static int sceneToLoad = -1;
        internal static int activeScene;

        public static void LoadScene(int sceneBuildIndex)
        {
            sceneToLoad = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeScene };
        }
    }
}

// Named by a script's using and never used.
namespace UnityEngine.UIElements
{
    internal class Unused
    {
    }
}

// Named by a script's using and never used.
namespace UnityEngine.Diagnostics
{
    internal class Unused
    {
    }
}

// Named by a script's using and never used.
namespace Unity.VisualScripting
{
    internal class Unused
    {
    }
}
