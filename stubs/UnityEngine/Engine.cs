// Stand-in for the Unity engine, written from the scripts' calls: the frame loop, scenes, time and
// input. Engine is the host's handle: it registers how each scene is built and steps frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> m_objects = new List<GameObject>();
        internal static readonly List<GameObject> m_destroyed = new List<GameObject>();
        internal static string m_pendingLevel;
        private static readonly Dictionary<(Type, string), MethodInfo> m_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>How each scene is built, by name, for Application.LoadLevel.</summary>
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();

        /// <summary>One frame: FixedUpdate, physics, Update, LateUpdate, destroys, then a pending load.</summary>
        public static void Step()
        {
            Time.fixedTime += Time.fixedDeltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.NextFrame();
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            Send("LateUpdate");
            m_destroyed.ToList().ForEach(DestroyNow);
            m_destroyed.Clear();
            if (m_pendingLevel != null)
            {
                m_objects.ToList().ForEach(DestroyNow);
                Application.loadedLevelName = m_pendingLevel;
                m_pendingLevel = null;
                Time.timeSinceLevelLoad = 0;
                Levels[Application.loadedLevelName]();
            }
        }

        private static void Send(string _message)
        {
            foreach (GameObject gameObject in m_objects.ToList())
            {
                Send(gameObject, _message, null);
            }
        }

        /// <summary>Calls the message on each behaviour of an active object, after its Start.</summary>
        internal static void Send(GameObject _gameObject, string _message, object _argument)
        {
            foreach (MonoBehaviour behaviour in _gameObject.m_components.OfType<MonoBehaviour>().ToList())
            {
                if (!_gameObject.activeInHierarchy)
                {
                    return;
                }
                if (!behaviour.m_started)
                {
                    behaviour.m_started = true;
                    Call(behaviour, "Start", null);
                }
                Call(behaviour, _message, _argument);
            }
        }

        private static void Call(MonoBehaviour _behaviour, string _message, object _argument)
        {
            (Type, string) key = (_behaviour.GetType(), _message);
            if (!m_methods.TryGetValue(key, out MethodInfo method))
            {
                m_methods[key] = method = key.Item1.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(_behaviour, method.GetParameters().Length == 0 ? null : new[] { _argument });
        }

        private static void DestroyNow(GameObject _gameObject)
        {
            if (!m_objects.Remove(_gameObject))
            {
                return;
            }
            _gameObject.transform.m_children.ToList().ForEach(c => DestroyNow(c.gameObject));
            _gameObject.transform.parent = null;
            foreach (MonoBehaviour behaviour in _gameObject.m_components.OfType<MonoBehaviour>().Where(b => b.m_started))
            {
                Call(behaviour, "OnDestroy", null);
            }
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string _name) => Engine.m_pendingLevel = _name;
    }

    /// <summary>0.02 s a frame unless the host sets deltaTime, with one 0.02 s physics step a frame.</summary>
    public static class Time
    {
        public static float deltaTime { get; set; } = 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1, Mouse2
    }

    /// <summary>The host sets what is held (mouse buttons as Mouse0 to Mouse2) and where the mouse
    /// is; what went down is worked out frame by frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        private static HashSet<KeyCode> m_now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> m_before = new HashSet<KeyCode>();

        /// <summary>Lets go of everything at once, so what is held next frame is a new press.</summary>
        public static void ReleaseAll()
        {
            Held.Clear();
            m_now.Clear();
        }

        internal static void NextFrame()
        {
            m_before = m_now;
            m_now = new HashSet<KeyCode>(Held);
        }

        public static bool GetKey(KeyCode _key) => m_now.Contains(_key);
        public static bool GetMouseButton(int _button) => GetKey(KeyCode.Mouse0 + _button);
        public static bool GetMouseButtonDown(int _button) => GetKey(KeyCode.Mouse0 + _button) && !m_before.Contains(KeyCode.Mouse0 + _button);
        public static bool anyKeyDown => m_now.Except(m_before).Any();
    }
}
