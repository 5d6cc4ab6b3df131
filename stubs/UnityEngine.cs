// Stand-in for the game engine's object model (UnityEngine): objects, the component life cycle,
// the transform tree and a frame loop that the host steps with no real sleeping. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map);
            foreach (Object o in map.Values)
                if (o is Component c)
                    c.Repoint(map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy)
                Engine.Activate(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Destroys at once in this stub; Unity's Destroy defers destruction to the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }

        public static void DestroyImmediate(Object obj) {
            if (!obj)
                return;
            GameObject go = obj as GameObject;
            // Removing a component here calls neither OnDisable nor OnDestroy, which Unity calls;
            // nothing in this stub ever calls OnDestroy.
            if (go == null) {
                ((Component)obj).destroyed = true;
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            if (go.activeInHierarchy)
                Engine.Deactivate(go);
            go.transform.SetParent(null);
            Engine.roots.Remove(go);
            go.MarkDestroyed();
        }
    }

    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name = "GameObject") : this(name, true) { }

        private GameObject(string name, bool asRoot) {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            if (asRoot)
                Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Engine.Activate(this);
            else if (was && !activeInHierarchy)
                Engine.Deactivate(this);
        }

        public T GetComponent<T>() where T : class {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class {
            return components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();
        }

        /// <summary>
        /// Also searches inactive objects here, while Unity's GetComponentInChildren without
        /// includeInactive returns components only from active GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.Attach(this);
            if (c is MonoBehaviour mb && activeInHierarchy)
                Engine.Wake(mb);
            return c;
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map) {
            var copy = new GameObject(name, false);
            copy.active = active;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components) {
                if (c is Transform)
                    continue;
                Component cc = c.Clone();
                cc.Attach(copy);
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
            return copy;
        }

        internal void MarkDestroyed() {
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal void Attach(GameObject go) {
            gameObject = go;
            go.components.Add(this);
        }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

        internal virtual Component Clone() {
            var c = (Component)MemberwiseClone();
            c.gameObject = null;
            return c;
        }

        /// <summary>Re-points references into the source tree at the copy, copies the game's own data
        /// objects and drops event handlers, as the engine's serialized copy does.</summary>
        internal void Repoint(Dictionary<Object, Object> map) {
            MethodInfo copyData = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object v = f.GetValue(this);
                    if (v is Object o && map.TryGetValue(o, out Object copy))
                        f.SetValue(this, copy);
                    else if (v is Delegate)
                        f.SetValue(this, null);
                    else if (v != null && v.GetType().IsClass && v.GetType().Namespace == null && !(v is Object))
                        f.SetValue(this, copyData.Invoke(v, null));
                }
        }
    }

    public class Behaviour : Component {
        private bool isEnabled = true;
        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy) {
                    if (value)
                        Engine.Enable(mb);
                    else
                        Engine.Disable(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started, running;

        public Coroutine StartCoroutine(IEnumerator routine) {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal void Call(string method) {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) {
                    m.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component, IEnumerable {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTrans;
        public Vector3 localPosition;
        /// <summary>
        /// Kept apart from localRotation in this stub; in Unity both describe the same rotation,
        /// and setting one changes the other.
        /// </summary>
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentTrans; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>
        /// Only adds positions here and ignores the parent's rotation and scale, unlike Unity,
        /// which applies the parent's full transform.
        /// </summary>
        public Vector3 position {
            get { return parentTrans == null ? localPosition : parentTrans.position + localPosition; }
            set { localPosition = parentTrans == null ? value : value - parentTrans.position; }
        }

        /// <summary>
        /// Keeps localPosition unchanged here; Unity's SetParent(parent) by default keeps the world
        /// position and changes the local one.
        /// </summary>
        public void SetParent(Transform newParent) {
            bool was = gameObject.activeInHierarchy;
            if (parentTrans != null)
                parentTrans.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentTrans = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else if (!gameObject.destroyed)
                Engine.roots.Add(gameObject);
            if (!was && gameObject.activeInHierarchy)
                Engine.Activate(gameObject);
            else if (was && !gameObject.activeInHierarchy)
                Engine.Deactivate(gameObject);
        }

        public Transform Find(string path) {
            Transform cur = this;
            foreach (string part in path.Split('/')) {
                cur = cur.children.Find(c => c.name == part);
                if (cur == null)
                    return null;
            }
            return cur;
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Advance() {
            if (!routine.MoveNext()) {
                Engine.coroutines.Remove(this);
                return;
            }
            // Any other yielded value, a nested coroutine included, resumes next frame here; Unity
            // waits for a yielded coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
        }
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's side of the engine: the frame loop, the scene roots and the log.</summary>
    public static class Engine {
        public static readonly List<GameObject> roots = new List<GameObject>();
        public static readonly List<string> log = new List<string>();
        public static string loadingScene;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Log(string line) { log.Add(line); }

        internal static void Activate(GameObject go) {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy)
                    Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go) {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.running)
                    Disable(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb) {
            if (!mb.awoken) {
                mb.awoken = true;
                behaviours.Add(mb);
                mb.Call("Awake");
            }
            if (mb.enabled && !mb.running && mb.gameObject.activeInHierarchy)
                Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb) {
            mb.running = true;
            mb.Call("OnEnable");
        }

        internal static void Disable(MonoBehaviour mb) {
            mb.running = false;
            // Stops the behaviour's coroutines here even when only enabled is set to false; Unity
            // stops them only when the GameObject is deactivated or the behaviour is destroyed.
            coroutines.RemoveAll(co => co.owner == mb);
            mb.Call("OnDisable");
        }

        /// <summary>Runs one frame of 1/30 s: pending Starts, Updates, coroutines and tweens.</summary>
        public static void Step() {
            Time.time += Time.deltaTime;
            behaviours.RemoveAll(mb => mb.destroyed);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.running) {
                    mb.started = true;
                    mb.Call("Start");
                }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.running)
                    mb.Call("Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (co.resumeAt <= Time.time && coroutines.Contains(co))
                    co.Advance();
            foreach (Tween t in tweens.ToArray())
                t.Tick();
        }

        public static void Run(float seconds) {
            for (float end = Time.time + seconds; Time.time < end - 0.0001f;)
                Step();
        }

        /// <summary>Destroys every object and forgets all pending work, as a new process would start.</summary>
        public static void Reset() {
            foreach (GameObject go in roots.ToArray())
                Object.DestroyImmediate(go);
            behaviours.Clear();
            coroutines.Clear();
            tweens.Clear();
            log.Clear();
            loadingScene = null;
            RiseSdkListener.OnPaymentEvent = null;
            RiseSdkListener.OnReceiveReward = null;
            RiseSdk.Instance.answerPaid = false;
        }
    }

    internal class Tween {
        internal object target;
        internal string kind;
        internal float duration, elapsed;
        internal Action<float> step;
        internal Action done;

        internal static Tween Add(object target, string kind, float duration, Action<float> step) {
            if (kind != null)
                Engine.tweens.RemoveAll(t => t.target == target && t.kind == kind);
            var tween = new Tween { target = target, kind = kind, duration = duration, step = step };
            Engine.tweens.Add(tween);
            return tween;
        }

        internal void Tick() {
            if (!Engine.tweens.Contains(this))
                return;
            if (target is Object o && !o) {
                Engine.tweens.Remove(this);
                return;
            }
            elapsed += Time.deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            if (step != null)
                step(t);
            if (t >= 1) {
                Engine.tweens.Remove(this);
                if (done != null)
                    done();
            }
        }
    }
}
