// Stand-in for the Unity engine's object model and player loop (UnityEngine): a plain host that
// lets the game's scripts run outside Unity. Only what the scripts call, and the few members the
// host needs (Engine, AddComponent, GetComponents), are here.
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
        internal bool gone;
        internal virtual bool Gone => gone;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null && b.Gone) || (b is null && a.Gone);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>An active copy of the prefab with copies of its components, at the position.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy is always active and gets none of the original's children here, unlike
            // Unity, which keeps the original's active state and copies its whole hierarchy.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                c.CopyTo(copy);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool Kept => transform.parent is null ? kept : transform.parent.gameObject.Kept;

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's scripts when it turns on or off.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// Awake is never called in this stub and OnEnable waits for the next frame, unlike Unity,
        /// which runs Awake, then OnEnable on an active object, at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)new T().CopyTo(this);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public IEnumerable<T> GetComponents<T>() => components.OfType<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Gone => gameObject.gone;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour m) m.started = false;
            owner.components.Add(c);
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public void Translate(Vector3 translation) => position += translation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the coroutine up to its first yield at once.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, steps = routine };
            Engine.routines.Add(r);
            r.Step();
        }

        public void StopCoroutine(IEnumerator routine) =>
            Engine.routines.RemoveAll(r => r.steps == routine);

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == (object)this);
    }

    /// <summary>The host's side of the player: frames, scene builders and a fresh start.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static string pendingScene;

        /// <summary>Scene name to the code that makes its objects, as its scene file would.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Every object there is, in the order made.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToList();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            int frame;
            bool real;
            double until;

            public bool Ready => Time.frameCount > frame && (real ? Time.realNow : Time.now) >= until - 1e-6;

            /// <summary>Resumes the coroutine and records what it waits for next.</summary>
            public void Step()
            {
                if (!steps.MoveNext())
                {
                    routines.Remove(this);
                    return;
                }
                frame = Time.frameCount;
                real = steps.Current is WaitForSecondsRealtime;
                until = steps.Current is WaitForSeconds w ? Time.now + w.seconds
                    : steps.Current is WaitForSecondsRealtime r ? Time.realNow + r.seconds : 0;
            }
        }

        static bool Live(MonoBehaviour b) => !b.Gone && b.enabled && b.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(Live).ToList();

        static void Call(MonoBehaviour b, string method, params object[] args) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

        /// <summary>One frame of the given real length, in Unity's order.</summary>
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.realNow += seconds;

            var fresh = Behaviours().Where(b => !b.started).ToList();
            fresh.ForEach(b => b.started = true);
            fresh.ForEach(b => Call(b, "OnEnable"));
            fresh.ForEach(b => Call(b, "Start"));

            foreach (var b in Behaviours().Where(b => b.started))
            {
                if (Live(b)) Call(b, "Update");
            }

            foreach (var r in routines.ToList())
            {
                if (r.owner.Gone) routines.Remove(r);
                else if (routines.Contains(r) && r.Ready) r.Step();
            }

            // Triggers fire after Update and coroutines here, while Unity fires them in its
            // physics step, ahead of Update.
            Triggers();

            doomed.ToList().ForEach(Remove);
            doomed.Clear();

            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                objects.Where(o => !o.Kept).ToList().ForEach(Remove);
                scenes[scene]();
                SceneManagement.SceneManager.Loaded(scene);
            }

            Input.touches = new Touch[0];
            Input.keysDown.Clear();
        }

        /// <summary>OnTriggerEnter2D on both objects of each pair of boxes that newly overlap.</summary>
        static void Triggers()
        {
            var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider2D>()).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (!a.enabled || !b.enabled || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Any two enabled boxes trigger here, and nothing is sent when they part.
                    // Unity needs a trigger collider and a Rigidbody2D in the pair, and it also
                    // calls OnTriggerExit2D.
                    a.gameObject.GetComponents<MonoBehaviour>().ToList().ForEach(m => Call(m, "OnTriggerEnter2D", b));
                    b.gameObject.GetComponents<MonoBehaviour>().ToList().ForEach(m => Call(m, "OnTriggerEnter2D", a));
                }
            }
            touching = now;
        }

        static void Remove(GameObject o)
        {
            if (o.gone) return;
            o.gone = true;
            objects.Remove(o);
            // Only OnDisable runs here; Unity also calls OnDestroy on each script of a destroyed
            // object.
            foreach (var b in o.GetComponents<MonoBehaviour>().Where(b => b.started)) Call(b, "OnDisable");
            objects.Where(c => c.transform.parent == (object)o.transform).ToList().ForEach(Remove);
        }

        /// <summary>A new launch: no objects, no coroutines, time and input cleared, saved prefs read again.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            pendingScene = null;
            Time.timeScale = 1;
            Time.now = Time.realNow = 0;
            Application.quitting = false;
            PlayerPrefs.Reload();
        }
    }
}
