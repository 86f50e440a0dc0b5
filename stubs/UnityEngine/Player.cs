// Stand-in for the Unity engine: the player loop (scenes, Awake/Start/Update/FixedUpdate/LateUpdate,
// destruction at the end of a frame, level loading) that the host drives, and the static services
// the scripts call: Application, Time, Debug, Input, Screen, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static float FrameLength = 1f / 30f;
        public static int FrameCount;
        public static bool QuitRequested;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<string> s_SceneNames = new List<string>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static bool s_Building;
        static string s_PendingLoad;
        internal static string s_LoadedLevelName = string.Empty;

        public static IList<string> SceneNames { get { return s_SceneNames; } }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_Scenes.ContainsKey(name))
                s_SceneNames.Add(name);
            s_Scenes[name] = build;
        }

        // Drops every object and the time, input and scene state: a fresh start (tests use it).
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                MarkDestroyed(go);
            s_Objects.Clear();
            s_ToDestroy.Clear();
            s_PendingLoad = null;
            s_LoadedLevelName = string.Empty;
            QuitRequested = false;
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
        }

        internal static void RequestLoad(string name)
        {
            if (!s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingLoad = name;
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= s_SceneNames.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingLoad = s_SceneNames[index];
        }

        // Unloads the current scene (objects kept by DontDestroyOnLoad stay), builds the new one,
        // then runs Awake on it; Start follows before the first Update.
        public static void LoadScene(string name)
        {
            s_PendingLoad = null;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.parent == null && !go.m_DontDestroyOnLoad)
                    DestroyNow(go);
            }
            s_LoadedLevelName = name;
            Console.WriteLine("[scene] " + name);
            int first = s_Objects.Count;
            s_Building = true;
            try
            {
                s_Scenes[name]();
            }
            finally
            {
                s_Building = false;
            }
            foreach (GameObject go in s_Objects.GetRange(first, s_Objects.Count - first))
            {
                if (go.transform.parent == null)
                    AwakeTree(go);
            }
        }

        public static int LoadedLevel { get { return s_SceneNames.IndexOf(s_LoadedLevelName); } }

        // One frame of FrameLength seconds of real time.
        public static void Step()
        {
            float deltaTime = Mathf.Min(FrameLength * Time.timeScale, Time.maximumDeltaTime);
            Time.s_DeltaTime = deltaTime;
            Time.s_Time += deltaTime;
            Time.s_RealTime += FrameLength;
            RunStarts();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics2D.FixedStep(Time.fixedDeltaTime);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
            Broadcast("Update");
            Animator.FrameStep(deltaTime);
            Animation.FrameStep(deltaTime);
            Broadcast("LateUpdate");
            AudioSource.FrameStep(FrameLength);
            FlushDestroy();
            Input.EndFrame();
            FrameCount++;
            if (s_PendingLoad != null)
                LoadScene(s_PendingLoad);
        }

        // Frames for that long, none once the application has quit.
        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f && !QuitRequested; t += FrameLength)
                Step();
        }

        internal static void Register(GameObject go)
        {
            if (go.m_InScene)
                return;
            go.m_InScene = true;
            s_Objects.Add(go);
            foreach (Transform child in go.transform.m_Children)
                Register(child.gameObject);
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return s_Objects.ToArray();
        }

        // Components of that type on active objects of the scene, in creation order.
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                        yield return c;
                }
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
                AwakeComponent(c);
            foreach (Transform child in go.transform.m_Children.ToArray())
                AwakeTree(child.gameObject);
        }

        internal static void AwakeComponent(Component c)
        {
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (s_Building || behaviour == null || behaviour.m_Awoken || !c.gameObject.activeInHierarchy)
                return;
            behaviour.m_Awoken = true;
            SendMessage(behaviour, "Awake", null);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.m_Started && behaviour.m_Awoken && IsRunning(behaviour))
                {
                    behaviour.m_Started = true;
                    SendMessage(behaviour, "Start", null);
                }
            }
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Object o in FindAll(typeof(MonoBehaviour)))
                list.Add((MonoBehaviour)o);
            return list;
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.m_Started && IsRunning(behaviour))
                    SendMessage(behaviour, message, null);
            }
        }

        // Calls the method of that name, on any access level, with or without its one parameter,
        // as Unity calls messages and animation events; an exception is logged and the frame goes on.
        public static bool SendMessage(Component target, string method, object argument)
        {
            MethodInfo info = FindMethod(target.GetType(), method, argument);
            if (info == null)
                return false;
            try
            {
                info.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        // Every MonoBehaviour of that object that is enabled gets the message.
        public static void SendMessageToObject(GameObject target, string method, object argument)
        {
            foreach (Component c in target.m_Components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && IsRunning(behaviour))
                    SendMessage(behaviour, method, argument);
            }
        }

        static MethodInfo FindMethod(Type type, string method, object argument)
        {
            string key = type.FullName + ":" + method + ":" + (argument == null ? "" : argument.GetType().FullName);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo info in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (info.Name != method)
                        continue;
                    ParameterInfo[] parameters = info.GetParameters();
                    if (parameters.Length == 0 || (parameters.Length == 1 && argument != null && parameters[0].ParameterType.IsInstanceOfType(argument)))
                    {
                        found = info;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            s_Methods[key] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + at);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (s_Building)
                DestroyNow(obj);
            else if (!s_ToDestroy.Contains(obj))
                s_ToDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            Object[] list = s_ToDestroy.ToArray();
            s_ToDestroy.Clear();
            foreach (Object obj in list)
                DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                MarkDestroyed(go);
                go.transform.SetParentLocal(null);
            }
            else if (component is Transform)
            {
                DestroyNow(component.gameObject);
            }
            else if (component != null)
            {
                CallOnDestroy(component);
                component.m_Destroyed = true;
                component.gameObject.m_Components.Remove(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        // A parent's OnDestroy runs while its children are still there (it may detach them to keep
        // them), then the children go.
        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                CallOnDestroy(c);
            foreach (Transform child in go.transform.m_Children.ToArray())
                MarkDestroyed(child.gameObject);
            foreach (Component c in go.m_Components)
                c.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void CallOnDestroy(Component c)
        {
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (behaviour != null && behaviour.m_Awoken && !behaviour.m_Destroyed)
                SendMessage(behaviour, "OnDestroy", null);
        }
    }

    public sealed class Application
    {
        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");

        public static void LoadLevel(string name)
        {
            Player.RequestLoad(name);
        }

        public static void LoadLevel(int index)
        {
            Player.RequestLoad(index);
        }

        public static void Quit()
        {
            Player.QuitRequested = true;
        }

        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return Player.s_LoadedLevelName; } }
        public static int loadedLevel { get { return Player.LoadedLevel; } }

        // The host sets the folder (Unity's player chooses it per device).
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            set { s_PersistentDataPath = value; }
        }
    }

    public sealed class Time
    {
        internal static float s_DeltaTime;
        internal static float s_Time;
        internal static float s_FixedTime;
        internal static float s_RealTime;
        internal static bool s_InFixedStep;

        public static float timeScale = 1f;
        /// <summary>
        /// A constant here, where Unity's Time.fixedDeltaTime is a property that scripts can set.
        /// The 0.02 second step matches Unity's default, so Player.Step runs up to one FixedUpdate
        /// per 0.02 seconds of scaled time.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Fixed here, where Unity lets scripts set it. The value of one third of a second matches
        /// Unity's default.
        /// </summary>
        public const float maximumDeltaTime = 1f / 3f;

        // Scaled by timeScale; inside FixedUpdate it is the fixed step, as in Unity.
        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
        public static float time { get { return s_InFixedStep ? s_FixedTime : s_Time; } }
        /// <summary>
        /// Grows by Player.FrameLength on each Step, not by wall-clock time as in Unity. It ignores
        /// timeScale, so three steps at the default FrameLength always read 0.1 seconds, however
        /// fast the host runs them.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_RealTime; } }

        internal static void Reset()
        {
            s_DeltaTime = s_Time = s_FixedTime = s_RealTime = 0f;
            timeScale = 1f;
        }
    }

    public sealed class Debug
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

        // Nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Plain writable fields that stay at 1280 by 720 until the host changes them. In Unity,
        /// Screen.width and height are read-only and give the real window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public sealed class Input
    {
        static readonly List<Vector2> s_Touches = new List<Vector2>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();
        static readonly bool[] s_MouseButtons = new bool[3];
        static Vector3 s_MousePosition;

        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            // Only the position is filled in. The other members that Unity's Touch carries, such
            // as the phase and the finger id, keep their default values here.
            return new Touch { position = s_Touches[index] };
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key) && !s_KeysBefore.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // SetMouse never writes button 2 (the middle button), so it reads false after any
            // SetMouse call, where Unity reports the real middle button.
            return s_MouseButtons[button];
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        // The host's side: the fingers on the screen, the keys held, the mouse.
        public static void SetTouches(params Vector2[] positions)
        {
            s_Touches.Clear();
            s_Touches.AddRange(positions);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                s_Keys.Add(key);
            else
                s_Keys.Remove(key);
        }

        public static void SetMouse(Vector3 position, bool left, bool right)
        {
            s_MousePosition = position;
            s_MouseButtons[0] = left;
            s_MouseButtons[1] = right;
        }

        internal static void EndFrame()
        {
            s_KeysBefore.Clear();
            s_KeysBefore.UnionWith(s_Keys);
        }

        internal static void Reset()
        {
            s_Touches.Clear();
            s_Keys.Clear();
            s_KeysBefore.Clear();
            SetMouse(Vector3.zero, false, false);
        }
    }

    // The art is missing: any path gives a blank placeholder of the asked type, the same object for
    // the same path.
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Unity returns null when no asset lies at the path under Resources. Here a mistyped path
        /// also gives a placeholder, so a script's null check after Load does not catch a wrong
        /// path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (!s_Loaded.TryGetValue(key, out Object asset))
            {
                asset = type == typeof(GameObject) ? new GameObject(Path.GetFileName(path), false) : (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                s_Loaded[key] = asset;
            }
            return asset;
        }
    }
}
