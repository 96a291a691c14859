// Stand-in for the game engine's player loop and the host side that drives it: messages found by name, waking,
// Instantiate and Destroy, coroutines and frames; plus Time, Input, Screen, Application and Debug. Written from
// what the scripts in src/ call; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host side: builds scenes with their waking held back, steps frames and resets the world.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static int frame;

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Runs a builder that makes objects and sets their fields; they wake when it returns, as a loaded scene does.
        /// </summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                    Activate(go);
            }
        }

        /// <summary>
        /// One frame: Start, trigger overlaps, Update, coroutines, LateUpdate, destroys, then scene loading.
        /// </summary>
        public static void Step(float step = 1f / 60f)
        {
            frame++;
            Time.unscaledTime += step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (Component c in LiveComponents())
            {
                if (c.live && !c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            Physics2D.Step();
            SendToStarted("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.stopped && co.lastFrame < frame && Time.time >= co.resumeAt)
                    Advance(co);
            }
            SendToStarted("LateUpdate");
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued)
                    DestroyNow(o);
            }
            SceneManager.Step();
        }

        public static void Steps(int count, float step = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
                Step(step);
        }

        /// <summary>
        /// Destroys every object and puts time, input, physics and scenes back to their start.
        /// </summary>
        public static void Reset()
        {
            UnloadAll();
            destroyQueue.Clear();
            coroutines.Clear();
            frame = 0;
            QuitRequested = false;
            Time.time = Time.deltaTime = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Screen.width = 1920;
            Screen.height = 1080;
            Input.Reset();
            Physics2D.Reset();
            SceneManager.Reset();
        }

        internal static void UnloadAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                    DestroyNow(go);
            }
        }

        static List<Component> LiveComponents()
        {
            return objects.SelectMany(go => go.components).Where(c => c.live).ToList();
        }

        static void SendToStarted(string message)
        {
            foreach (Component c in LiveComponents())
            {
                if (c.live && c.started)
                    Send(c, message);
            }
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed)
                return;
            MethodInfo method = FindMessage(c.GetType(), message, args.Length);
            try
            {
                method?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            if (messages.TryGetValue((type, name), out MethodInfo method))
                return method;
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            return messages[(type, name)] = method;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            FillEmpty(c);
            if (building == 0 && go.activeInHierarchy)
                Wake(c);
            return c;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool wasActive = go.activeInHierarchy;
            go.active = value;
            ActiveChanged(go, wasActive);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (building > 0 || go.activeInHierarchy == wasActive)
                return;
            if (wasActive)
                Deactivate(go);
            else
                Activate(go);
        }

        static void Activate(GameObject go)
        {
            if (building > 0 || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                Wake(c);
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
            }
        }

        static void Wake(Component c)
        {
            if (c.destroyed)
                return;
            if (!c.awoken)
            {
                FillEmpty(c);
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b)
                Refresh(b);
        }

        internal static void Refresh(Behaviour b)
        {
            if (!b.awoken || b.destroyed)
                return;
            bool shouldBeLive = b.enabled && b.gameObject.activeInHierarchy;
            if (shouldBeLive == b.live)
                return;
            b.live = shouldBeLive;
            Send(b, shouldBeLive ? "OnEnable" : "OnDisable");
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
            }
            StopCoroutines(co => co.owner.gameObject == go);
            foreach (Transform child in go.transform)
                Deactivate(child.gameObject);
        }

        static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.FindAll(match))
                co.stopped = true;
            coroutines.RemoveAll(match);
        }

        internal static void Destroy(Object obj)
        {
            if (obj)
                destroyQueue.Add(obj);
        }

        /// <summary>
        /// Live components are sent OnDisable, but no OnDestroy is ever sent, whereas Unity sends
        /// OnDestroy to each MonoBehaviour it destroys.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
                StopCoroutines(co => co.owner == c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
                c.destroyed = true;
            StopCoroutines(co => co.owner.gameObject == go);
            foreach (Transform child in go.transform)
                MarkDestroyed(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            // A routine that has finished or thrown is dropped. A WaitForSeconds resumes it once
            // scaled time reaches its end, and any other yield resumes it the next frame. This
            // includes a nested coroutine or an AsyncOperation, which Unity waits on until they
            // finish.
            if (!more)
            {
                co.stopped = true;
                coroutines.Remove(co);
            }
            else if (co.routine.Current is WaitForSeconds wait)
                co.resumeAt = Time.time + wait.seconds;
            else
                co.resumeAt = 0;
        }

        /// <summary>
        /// Copies an object's tree with its components and their serialized fields, points references into the
        /// tree at the copies, then wakes the copy.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            building++;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                if (position != null)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation;
                }
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            finally
            {
                building--;
            }
            Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                    map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value, such as an instance of a serializable class, is returned unchanged,
            // so the clone shares it with the original; Unity's Instantiate gives the clone its
            // own copy.
            return value;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public readonly fields pass this test and are copied, although Unity does
                    // not serialize readonly fields.
                    if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute))) || field.IsDefined(typeof(SerializeField)))
                        yield return field;
                }
            }
        }

        /// <summary>
        /// Gives null events, arrays and lists an empty value, in serializable classes held in fields too, as the
        /// engine's serializer does.
        /// </summary>
        static void FillEmpty(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null && (type == typeof(UnityEvent) || type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
                {
                    value = type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
                    field.SetValue(target, value);
                }
                // Only elements of arrays and lists are filled in. A field holding a single
                // serializable class instance is left as it is, and a null one stays null, while
                // Unity's serializer creates and fills such fields.
                if (value is IEnumerable items && !(value is string))
                {
                    foreach (object item in items)
                    {
                        if (item != null && !(item is Object) && item.GetType().IsClass && item.GetType().IsDefined(typeof(SerializableAttribute), false))
                            FillEmpty(item);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        internal static float unscaledTime;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, numbered from zero in this order, so their values differ from
        /// those of Unity's KeyCode.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>
    /// Keys and the mouse as the host gives them: Press and Release take effect at the next frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        /// <summary>
        /// Settable here so that the host can move the mouse; in Unity this property is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
            released.Add(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            up.Clear();
            up.UnionWith(released);
            released.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            NextFrame();
            NextFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here and put back to 1920 by 1080 by Engine.Reset; in Unity these are read-only
        /// and follow the real window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dalvavex");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity has no setter; here the host can point saved data at any folder, and the
            // getter creates that folder on each read.
            set { dataPath = value; }
        }

        public static void Quit()
        {
            // Only raises a flag for the host to read, whereas Unity's Quit closes the running
            // player.
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// These write to standard output, with a prefix for warnings and errors, instead of to
        /// Unity's log.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
