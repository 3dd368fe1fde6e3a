// Stand-in for the Unity engine: the frame loop, messages, coroutines, scene loading and Instantiate,
// with the calls that a host program (the example, the tests) makes in the engine's place.
// Nothing is drawn or heard; game time moves by a fixed step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame call counts as exactly 0.02 seconds of game time however long it really
        /// takes, unlike Unity, whose frame time varies.
        /// </summary>
        public const float Step = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> building;
        static int pending = -1;
        internal static int frame;
        internal static float clock;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static float horizontal, vertical;

        public static int Scene { get; private set; } = -1;
        public static bool Quitting { get; internal set; }

        // The scene objects, roots first in the order they were made.
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        // Starts again from an empty engine at time 0, saving PlayerPrefs to the given file.
        public static void Reset(string prefsFile)
        {
            foreach (GameObject o in objects)
                o.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            builders.Clear();
            keys.Clear();
            building = null;
            pending = Scene = -1;
            frame = 0;
            clock = horizontal = vertical = 0;
            Quitting = false;
            Time.time = 0;
            Time.timeScale = 1;
            SceneManager.Clear();
            PlayerPrefs.Open(prefsFile);
        }

        public static void Register(int scene, Action build) => builders[scene] = build;

        // Takes a tree out of the scene: a prefab gets no messages and outlives scene loads.
        public static GameObject Asset(GameObject prefab)
        {
            foreach (GameObject o in Tree(prefab, false))
            {
                o.asset = true;
                objects.Remove(o);
                building?.Remove(o);
            }
            return prefab;
        }

        public static void Press(KeyCode key) => keys.Add(key);

        public static void Hold(float x, float y)
        {
            horizontal = x;
            vertical = y;
        }

        // The player starts or stops touching another object's collider.
        public static void Touch(GameObject player, GameObject other, bool touching)
        {
            Collider2D a = player.GetComponent<Collider2D>(), b = other.GetComponent<Collider2D>();
            if (a == null || b == null || !a.enabled || !b.enabled)
                return;
            if (a.isTrigger || b.isTrigger)
            {
                string message = touching ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                SendAll(player, message, b);
                SendAll(other, message, a);
            }
            else if (touching)
            {
                // When solid colliders stop touching, this stub sends nothing, while Unity would
                // send OnCollisionExit2D.
                SendAll(player, "OnCollisionEnter2D", new Collision2D { collider = b });
                SendAll(other, "OnCollisionEnter2D", new Collision2D { collider = a });
            }
        }

        public static void Frame()
        {
            frame++;
            clock += Step;
            float delta = Step * Time.timeScale;
            Time.time += delta;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started)
                    Send(b, "Update");
            coroutines.RemoveAll(c => c.stopped);
            foreach (Coroutine c in coroutines.ToList())
                if (!c.stopped && frame >= c.frame && Time.time >= c.until)
                    Advance(c);
            foreach (MonoBehaviour b in Behaviours())
                if (b.started)
                    Send(b, "LateUpdate");
            // Bodies only move by velocity times the scaled step, once a frame, with no gravity,
            // collision response or FixedUpdate message, unlike Unity's fixed-step physics.
            foreach (GameObject o in objects.ToList())
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                if (body != null && o.activeInHierarchy)
                    o.transform.position += (Vector3)(body.velocity * delta);
            }
            keys.Clear();
            if (pending >= 0)
                LoadNow();
        }

        internal static void LoadScene(int scene) => pending = scene;

        static void LoadNow()
        {
            Scene = pending;
            pending = -1;
            foreach (GameObject o in Roots)
                if (!o.persistent)
                    Destroy(o);
            building = new List<GameObject>();
            builders[Scene]();
            List<GameObject> built = building;
            building = null;
            foreach (GameObject o in built)
                if (o.transform.parent == null && o.activeSelf)
                    Wake(o);
            SceneManager.Loaded();
        }

        internal static void Created(GameObject o)
        {
            objects.Add(o);
            building?.Add(o);
        }

        internal static void Added(Component c)
        {
            GameObject o = c.gameObject;
            if (building == null && !o.asset && o.activeInHierarchy && c is MonoBehaviour b)
                WakeBehaviour(b);
        }

        /// <summary>
        /// On deactivation this handler sends no OnDisable, where Unity sends it to each enabled
        /// behaviour that goes inactive.
        /// </summary>
        internal static void Activated(GameObject o, bool active)
        {
            if (o.asset || building != null)
                return;
            if (active)
                Wake(o);
            else
                foreach (GameObject g in Tree(o, true))
                    StopCoroutines(g);
        }

        // Awake once and OnEnable at each activation, for every object of the tree that is now active.
        static void Wake(GameObject root)
        {
            foreach (GameObject o in Tree(root, true).ToList())
                foreach (Component c in o.components.ToList())
                {
                    if (o.destroyed)
                        break;
                    if (c is MonoBehaviour b)
                        WakeBehaviour(b);
                    else if (c is AudioSource source && source.playOnAwake && source.clip != null)
                        source.Play();
                }
        }

        static void WakeBehaviour(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        internal static void Destroy(GameObject root)
        {
            foreach (GameObject o in Tree(root, false))
            {
                o.destroyed = true;
                objects.Remove(o);
                StopCoroutines(o);
            }
            root.transform.SetParent(null);
        }

        // A behaviour's coroutines end when its object is deactivated or destroyed.
        static void StopCoroutines(GameObject o)
        {
            foreach (Coroutine c in coroutines)
                c.stopped |= ReferenceEquals(c.owner.gameObject, o);
        }

        // The object and its children; with activeOnly, only those active in the hierarchy.
        static IEnumerable<GameObject> Tree(GameObject o, bool activeOnly)
        {
            if (activeOnly && !o.activeSelf)
                yield break;
            yield return o;
            foreach (Transform child in o.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject, activeOnly))
                    yield return g;
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void Send(MonoBehaviour b, string message, object argument = null)
        {
            if (b.Gone || !b.gameObject.activeInHierarchy || (message != "Awake" && !b.enabled))
                return;
            (Type, string) key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        static void SendAll(GameObject o, string message, object argument)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                Send(b, message, argument);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        // Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds that much scaled time.
        static void Advance(Coroutine c)
        {
            if (c.stopped || !c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame + 1;
            // Any yielded value other than WaitForSeconds, including another coroutine, just waits
            // one frame here, while Unity would wait for a yielded coroutine to finish.
            c.until = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : float.MinValue;
        }

        // Copies a tree; references inside it point at the copy's counterparts, those outside stay.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            copy.transform.SetParent(parent);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(c, Point(field.GetValue(c), map));
            if (copy.activeInHierarchy && building == null)
                Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            RectTransform from = (RectTransform)original.transform, to = (RectTransform)copy.transform;
            to.position = from.position;
            to.anchoredPosition = from.anchoredPosition;
            to.sizeDelta = from.sizeDelta;
            map[original] = copy;
            map[from] = to;
            foreach (Component c in original.components.Skip(1))
            {
                Component k = (Component)c.Clone();
                k.gameObject = copy;
                k.Copied();
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, map).transform.SetParent(to);
            return copy;
        }

        static object Point(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object inside) ? inside : o;
            if (value is Object[] array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Point(array[i], map), i);
                return copy;
            }
            if (value is UnityEventBase e)
                return e.Copy(v => Point(v, map));
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Escape = 27,
        E = 101
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);

        /// <summary>
        /// Any axis other than Horizontal or Vertical gives 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) =>
            axisName == "Horizontal" ? Engine.horizontal : axisName == "Vertical" ? Engine.vertical : 0;
    }

    public static class Application
    {
        /// <summary>
        /// Only raises the Quitting flag that the host loop reads; Unity would close the player.
        /// </summary>
        public static void Quit() => Engine.Quitting = true;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Always reports 1920 by 1080, whatever the display, where Unity gives the monitor's
        /// current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        // Nothing is drawn here, so the window's size changes nothing.
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * random.Next(0x1000001) / 0x1000000;
    }

    // Kept in a file, one key a line, so that a saved game survives a restart.
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Open(string file)
        {
            path = file;
            values = System.IO.File.Exists(file)
                ? System.IO.File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        /// <summary>
        /// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or a normal quit; this stub has no public Save.
        /// </summary>
        static void Set(string key, string value)
        {
            values[key] = value;
            Save();
        }

        static void Save() => System.IO.File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
    }
}
