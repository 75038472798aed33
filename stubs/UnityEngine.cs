// Stand-in for the Unity engine (UnityEngine): objects, components, the life cycle, scenes, time,
// input and saved prefs. A plain replacement so the game's scripts build and run outside Unity; it
// renders nothing and simulates no physics. Host is the host program's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// The object is gone at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.doomed.Add(obj);
        }

        /// <summary>
        /// The first T on an active GameObject.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
        }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Activating runs Awake for behaviours that have not had it. Neither this nor
            // Behaviour.enabled ever sends OnEnable or OnDisable, which Unity does.
            active = value;
            Host.AwakeAll(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.components.Add(component);
            Host.AwakeAll(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Self and descendants, active ones only.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Calls methodName on every behaviour of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // No error is logged here when no behaviour has the method, unlike Unity, whose
            // default SendMessage requires a receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                Host.Call(b, methodName, value);
            }
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A name containing '/' is matched whole here, unlike Unity, which reads it as a path
            // through the hierarchy.
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            // Any string works as a tag here, and one no object carries gives null; Unity throws
            // for a tag that is not defined.
            return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs to the first yield now; WaitForSeconds waits scaled time, null one frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (c.Step())
            {
                Host.coroutines.Add(c);
            }
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;

        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            // Any yielded value but WaitForSeconds waits just one frame here, whereas Unity waits
            // on a yielded Coroutine until it finishes.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            until = wait == null ? 0 : Time.now + wait.seconds - 1e-6;
            frame = Host.frame;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Setting it keeps the world pose.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        internal IEnumerable<Transform> Tree()
        {
            return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
        }

        /// <summary>
        /// A child by name, or a path of names split by '/'.
        /// </summary>
        public Transform Find(string childName)
        {
            Transform t = this;
            foreach (string part in childName.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }

        /// <summary>
        /// Scale is left out, both ways.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * point;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Quaternion.Inverse(rotation) * (point - position);
        }

        public void LookAt(Transform target)
        {
            LookAt(target, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 0)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        /// <summary>
        /// About the local axes.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }

    public static class Time
    {
        internal static double now, real;
        public static float timeScale = 1f;

        public static float time { get { return (float)now; } }
        public static float unscaledDeltaTime { get { return 1f / 60f; } }
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
        public static float fixedDeltaTime { get { return 1f / 60f; } }

        /// <summary>
        /// Advances 1/60 a frame, so runs repeat exactly.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)real; } }
    }

    public static class Application
    {
        public static int loadedLevel { get; private set; }

        public static string loadedLevelName { get { return Host.scenes[loadedLevel].Key; } }

        /// <summary>
        /// Takes effect at the end of the frame: the old objects go and the scene's builder runs.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Host.pendingLevel = index;
        }

        public static void LoadLevel(string name)
        {
            LoadLevel(Host.scenes.FindIndex(s => s.Key == name));
        }

        internal static void Load(int index)
        {
            foreach (GameObject o in Host.objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            Host.objects.Clear();
            Host.components.Clear();
            Host.coroutines.Clear();
            loadedLevel = index;
            Host.building = true;
            Host.scenes[index].Value();
            Host.building = false;
            Host.AwakeAll();
            Host.StartAll();
        }

        public static void OpenURL(string url)
        {
            // Only logs here; Unity opens the address in the system browser.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            // Only logs here; Unity closes a built player.
            Debug.Log("Quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
            // Prints the two points instead of drawing a line in the Scene view, as Unity does.
            Console.WriteLine("DrawLine " + start + " " + end);
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only the four number keys 0 to 3 exist here, so Enum.Parse in Program's key command
        /// rejects any other key name.
        /// </summary>
        Alpha0, Alpha1, Alpha2, Alpha3
    }

    public static class Input
    {
        internal static KeyCode? down;

        public static bool GetKeyDown(KeyCode key)
        {
            return down == key;
        }
    }

    /// <summary>
    /// Kept in memory, loaded from PlayerPrefs.txt in the working directory on first use and
    /// written there by Save. A line is key, type (i or s) and value, split by tabs.
    /// </summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    foreach (string[] f in System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')) : new string[0][])
                    {
                        prefs[f[0]] = f[1] == "i" ? int.Parse(f[2]) : f[2];
                    }
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
        }

        public static string GetString(string key)
        {
            return Prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, object>();
        }

        public static void Save()
        {
            System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Stand-in only: the host program's side of the engine. It registers the scenes in build
    /// order, runs frames and presses keys.
    /// </summary>
    public static class Host
    {
        internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        internal static int? pendingLevel;
        internal static int frame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// An object in any state, by name or by a path of names split by '/'.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/', 2);
            GameObject found = objects.FirstOrDefault(o => o.name == names[0]);
            return names.Length > 1 ? found?.transform.Find(names[1])?.gameObject : found;
        }

        public static void AddScene(string name, Action builder)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, builder));
        }

        /// <summary>
        /// The key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.down = key;
        }

        /// <summary>
        /// One frame of 1/60 s: FixedUpdate (while timeScale > 0), Start, Update, coroutines,
        /// LateUpdate, then destroys, then a requested scene load.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.now += Time.deltaTime;
            Time.real += Time.unscaledDeltaTime;
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once a frame here, as every frame is a fixed 1/60 s;
                // Unity may run it zero or several times in a frame.
                Each("FixedUpdate");
            }
            StartAll();
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (c.frame < frame && Time.now >= c.until && !c.Step())
                {
                    coroutines.Remove(c);
                }
            }
            Each("LateUpdate");
            foreach (Object o in doomed.ToArray())
            {
                GameObject go = o as GameObject;
                foreach (Component c in go != null ? go.transform.Tree().SelectMany(t => t.gameObject.components).ToArray() : new[] { (Component)o })
                {
                    c.destroyed = true;
                    c.gameObject.destroyed |= go != null;
                    c.gameObject.components.Remove(c);
                    components.Remove(c);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            doomed.Clear();
            Input.down = null;
            if (pendingLevel != null)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                Application.Load(level);
            }
        }

        /// <summary>
        /// Start on every live behaviour that has not had it; a loaded scene gets it at once, so
        /// the host's contacts find it started.
        /// </summary>
        internal static void StartAll()
        {
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return components.OfType<MonoBehaviour>().ToArray().Where(b => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started))
            {
                Call(b, method, null);
            }
        }

        /// <summary>
        /// Awake on every behaviour of an active object (below root, if given) that has not had it,
        /// in creation order; none while a scene is being built.
        /// </summary>
        internal static void AwakeAll(GameObject root = null)
        {
            HashSet<Transform> under = null;
            for (int i = 0; i < components.Count && !building; i++)
            {
                MonoBehaviour b = components[i] as MonoBehaviour;
                if (b != null && !b.awoken && b.gameObject.activeInHierarchy && (root == null || (under ??= root.transform.Tree().ToHashSet()).Contains(b.transform)))
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            }
        }

        /// <summary>
        /// An exception in a script is written out and the frame goes on, as in Unity.
        /// </summary>
        internal static void Call(MonoBehaviour b, string method, object arg)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + " in " + type.Name + "." + method + ": " + e.InnerException.Message);
            }
        }
    }
}
