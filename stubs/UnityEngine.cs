// Stand-in for the game engine's runtime (namespace UnityEngine): objects, components, lifecycle, coroutines,
// transforms, maths, time, logging and saved preferences, with state-only renderers, physics, audio and
// cameras. It is not the engine: no rendering or physics runs, and trigger messages come from the host.
// EngineHost is the host-side entry (step a frame, run seconds, clear the scene); it is not engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static int frame;
        internal static readonly List<Action> frameHooks = new List<Action>();
        internal static List<Action> later = new List<Action>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedTime;

        // Calls a message (Awake, Update, OnTriggerEnter2D ...) by name, whatever its access; false when absent.
        public static bool Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        public static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name + argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return messages[(type, name + argCount)] = found;
        }

        private static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Action> due = later;
            later = new List<Action>();
            foreach (Action a in due) a();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.isActiveAndEnabled)) { b.started = true; Call(b, "Start"); }
            fixedTime += Time.deltaTime;
            for (int n = 0; Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime && n < 50; n++)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in live.Where(b => b.started && b.isActiveAndEnabled)) Call(b, "FixedUpdate");
            }
            foreach (MonoBehaviour b in live.Where(b => b.started && b.isActiveAndEnabled)) Call(b, "Update");
            foreach (Action hook in frameHooks.ToList()) hook();
            foreach (MonoBehaviour b in Live()) b.TickCoroutines();
            foreach (MonoBehaviour b in live.Where(b => b.started && b.isActiveAndEnabled)) Call(b, "LateUpdate");
            FlushDestroyed();
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 0.0001f; t += 1f / 60f) Step(1f / 60f);
        }

        // Destroys every object and resets time, as a new start of the program would.
        public static void Clear()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(o);
            FlushDestroyed();
            later.Clear();
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.time = 0f;
            fixedTime = 0f;
            errors.Clear();
        }

        public static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go)
                    {
                        // Destroying a game object calls OnDisable on its live behaviours but
                        // never OnDestroy, unlike Unity, which also sends OnDestroy to each
                        // destroyed behaviour.
                        if (go.activeInHierarchy) foreach (GameObject g in go.Tree(false)) g.Deactivated();
                        foreach (GameObject g in go.Tree(true).ToList()) { g.destroyed = true; objects.Remove(g); }
                        go.transform.SetParent(null);
                    }
                    else if (o is Component c)
                    {
                        // A destroyed component is dropped with no message at all, whereas Unity
                        // sends OnDisable (when it was enabled) and OnDestroy to a destroyed
                        // MonoBehaviour.
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string ownName;

        public virtual string name { get => ownName; set => ownName = value; }
        internal virtual bool gone => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.gone, bNull = b is null || b.gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && gone;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the name alone, unlike Unity, which returns the name followed by the type in
        /// parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object o)
        {
            if (!(o is null)) EngineHost.pendingDestroy.Add(o);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent, true, go => { go.transform.position = position; go.transform.localRotation = rotation; });
            return copy;
        }

        // Copies the whole hierarchy with its components; references inside it are pointed at the copies.
        private static T Instantiate<T>(T original, Transform parent, bool place, Action<GameObject> placeCopy) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            List<GameObject> from = source.Tree(true).ToList();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            foreach (GameObject g in from)
            {
                // Each copy keeps the source's name, unlike Unity, which appends "(Clone)" to the
                // name of the root copy.
                GameObject copy = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
                copy.tag = g.tag;
                copy.active = g.active;
                map[g] = copy;
                map[g.transform] = copy.transform;
                foreach (Component c in g.components.Skip(1)) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (GameObject g in from)
            {
                GameObject copy = (GameObject)map[g];
                if (g != source) copy.transform.SetParent((Transform)map[g.transform.parent], false);
                foreach (Component c in g.components) CopyFields(c, map[c], map);
            }
            GameObject root = (GameObject)map[source];
            root.transform.SetParent(parent, false);
            if (place) placeCopy(root);
            if (root.activeInHierarchy) foreach (GameObject g in root.Tree(false)) g.Activated();
            return (T)map[original];
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // An instance of a plain class is returned as the same reference, so copy and original
            // share it, unlike Unity, which serializes such fields by value into new instances.
            return value;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineHost.objects.Add(this);
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy && c is MonoBehaviour b) b.Activated();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> tree = Tree(true).ToList();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                if (value) tree[i].Activated(); else tree[i].Deactivated();
            }
        }

        internal void Activated()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (activeInHierarchy) b.Activated();
        }

        internal void Deactivated()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && b.enabled) EngineHost.Call(b, "OnDisable");
                b.coroutines.Clear();
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            // Components without the method are skipped silently, unlike Unity, whose default
            // SendMessage logs an error when no component receives the message.
            foreach (Component c in components.ToList())
                if (value == null) EngineHost.Call(c, methodName); else EngineHost.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }
        internal override bool gone => destroyed || owner.destroyed;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal object waitingFor;
        internal float waited;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal void Activated()
        {
            if (!awoken) { awoken = true; EngineHost.Call(this, "Awake"); }
            if (enabled && gameObject.activeInHierarchy) EngineHost.Call(this, "OnEnable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine c) => coroutines.Remove(c);
        public void StopCoroutine(IEnumerator routine) => coroutines.RemoveAll(c => c.routine == routine);

        private void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            c.waitingFor = c.routine.Current;
            c.waited = 0f;
            c.frame = EngineHost.frame;
        }

        // WaitForSeconds waits scaled time; any other yielded value waits one frame.
        internal void TickCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.frame == EngineHost.frame || !coroutines.Contains(c)) continue;
                if (c.waitingFor is WaitForSeconds w && (c.waited += Time.deltaTime) < w.seconds) continue;
                Advance(c);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Quaternion localRotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }

        // World position: the parents' positions added up (rotation and scale do not carry over here).
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect always starts at (0, 0); in Unity its x and y are minus the pivot times the
        /// size, so with the default centred pivot a 100 by 50 rect starts at (-50, -25).
        /// </summary>
        public Rect rect => new Rect(0f, 0f, sizeDelta.x, sizeDelta.y);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 down => new Vector2(0f, -1f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 diff = target - current;
            float distance = diff.magnitude;
            return distance <= maxDistanceDelta || distance == 0f ? target : current + diff * (maxDistanceDelta / distance);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// This sums the absolute differences, whereas Unity compares the squared distance with
        /// 1e-10: differences of 4e-6 on each axis add up to 1.2e-5, unequal here, but lie about
        /// 6.9e-6 apart, equal in Unity.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.z - b.z) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    // Rotations here are made from Euler angles, so the angles are kept beside the components.
    public struct Quaternion
    {
        public float x, y, z, w;
        private Vector3 euler;
        public static Quaternion identity => Euler(0f, 0f, 0f);
        public Vector3 eulerAngles => euler;
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Quaternion Euler(float ex, float ey, float ez)
        {
            double hx = ex * Math.PI / 360, hy = ey * Math.PI / 360, hz = ez * Math.PI / 360;
            double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion
            {
                x = (float)(cy * sx * cz + sy * cx * sz), y = (float)(sy * cx * cz - cy * sx * sz),
                z = (float)(cy * cx * sz - sy * sx * cz), w = (float)(cy * cx * cz + sy * sx * sz),
                euler = new Vector3(Mathf.Repeat(ex, 360f), Mathf.Repeat(ey, 360f), Mathf.Repeat(ez, 360f)),
            };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
        public static Color Lerp(Color from, Color to, float t) =>
            new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp01(float f) => Math.Max(0f, Math.Min(1f, f));
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360f);
            return a + (delta > 180f ? delta - 360f : delta) * Clamp01(t);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float value => (float)generator.NextDouble();
        /// <summary>
        /// NextDouble stays below 1, so max itself never comes back, unlike Unity's float Range,
        /// which can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    // Writes to standard error, so that the host's own answers on standard output stay readable.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e)
        {
            EngineHost.errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// A fixed value, unlike Unity, which reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    // Saved preferences, kept in a file that survives a restart. FilePath is the host's setting.
    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "playerprefs.txt");
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('\t')))
                        values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// A stored value that is not an integer makes int.Parse throw here, whereas Unity returns
        /// the default value in that case.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue = "") => HasKey(key) ? Values[key] : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// The file is written only when Save is called; Unity also writes preferences to disk when
        /// the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));

        // Forgets what is in memory, so the next read comes from the file (as after a restart).
        public static void Reload() => values = null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent never adds the required component, as Unity does.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Collider2D : Behaviour { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// The force goes straight into velocity, with no mass or time step, and nothing moves the
        /// transform; in Unity the default mode scales force by step time over mass and physics
        /// moves the body.
        /// </summary>
        public void AddForce(Vector2 force) => velocity = velocity + force;
    }

    // Keeps count of what it emitted and whether it is paused; nothing is drawn.
    public class ParticleSystem : Component
    {
        public int emitted;
        public bool isPaused;
        public bool isPlaying => !isPaused; // plays from the start, as with play on awake
        public void Emit(int count) => emitted += count;
        public void Pause() => isPaused = true;
        public void Play() => isPaused = false;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    // Tells what plays, looping or not; no sound is made.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity
        /// clears it when such a clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
