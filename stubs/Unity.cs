// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't be had here: only the
// members that the game, example/ and tests/ call, and EngineLoop, this stand-in's own player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // The placeholders that are copied are empty GameObjects, so a copy is a new empty GameObject.
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Destruction is immediate here: the object leaves the scene and compares equal to
            // null at once, while Unity destroys it only after the current Update loop.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                EngineLoop.scene.Remove(gameObject);
                gameObject.components.ForEach(component => component.destroyed = true);
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            return EngineLoop.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : (object)a == b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static bool IsNull(Object obj)
        {
            return (object)obj == null || obj.destroyed;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            EngineLoop.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.scene.FirstOrDefault(gameObject => gameObject.activeSelf && gameObject.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Transform : Component
    {
    }

    public class Animator : Component
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out var value) ? value : 0;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            EngineLoop.Start(this, methodName, (IEnumerator)method.Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.Start(this, null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.Stop(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineLoop.keysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Quit only sets QuitCalled, for Program and the tests to read; Unity's player would
            // close the application.
            EngineLoop.QuitCalled = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// This stand-in's player loop, no Unity member: RunFrame runs one frame, as the engine does.
    /// </summary>
    public static class EngineLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public double resumeAt;
            public int resumeFrame;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static double scaledTime;
        static int frame;

        public static bool QuitCalled { get; internal set; }

        /// <summary>The key is down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void RunFrame(float deltaTime)
        {
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();
            // Only Start and Update are called, and only on components of active objects; Awake,
            // OnEnable and Unity's other messages are never sent here.
            var behaviours = ActiveComponents().OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours)
                if (started.Add(behaviour)) Call(behaviour, "Start");
            foreach (var behaviour in behaviours)
                Call(behaviour, "Update");
            scaledTime += deltaTime * Time.timeScale;
            // frame advances before the coroutine pass below, so a coroutine started during Update
            // that yields null is stepped again in this same RunFrame; Unity would resume it only
            // in the next frame.
            frame++;
            // Coroutines started or stopped by another one during this pass are neither run twice nor lost.
            foreach (var routine in routines.ToList())
                if (routines.Contains(routine) && scaledTime >= routine.resumeAt && frame >= routine.resumeFrame) Step(routine);
        }

        /// <summary>A fresh scene: every object destroyed, no coroutine, time scale 1, Unity Ads not yet initialized.</summary>
        public static void Reset()
        {
            scene.ToList().ForEach(Object.Destroy);
            routines.Clear();
            started.Clear();
            pressed.Clear();
            keysDown.Clear();
            Time.timeScale = 1;
            QuitCalled = false;
            Advertisements.Advertisement.isInitialized = false;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return scene.Where(gameObject => gameObject.activeSelf).SelectMany(gameObject => gameObject.components);
        }

        internal static void Start(MonoBehaviour owner, string name, IEnumerator body)
        {
            var routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(routine => (object)routine.owner == owner && routine.name == name);
        }

        static void Step(Routine routine)
        {
            bool running;
            try
            {
                running = routine.body.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                running = false;
            }
            if (!running)
            {
                routines.Remove(routine);
                return;
            }
            var wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = scaledTime + (wait == null ? 0 : wait.seconds);
            routine.resumeFrame = wait == null ? frame + 1 : frame;
        }

        static void Call(MonoBehaviour behaviour, string methodName)
        {
            try
            {
                behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
