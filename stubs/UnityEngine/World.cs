// Stand-in for the Unity engine's player loop: the scene's objects, the frame loop that sends the messages
// (Start, FixedUpdate, Update, LateUpdate), Invoke, coroutines, Destroy at the end of the frame, scene loads,
// and Instantiate. EngineHost is not Unity API: it lets a host or a test set the folders, run frames, set
// input and reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Not Unity API: what the host program and the tests use to drive the stand-in engine.</summary>
    public static class EngineHost
    {
        /// <summary>Where Resources.Load reads from; by default the Resources folder beside the program.</summary>
        public static string ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Where PlayerPrefs are kept between runs.</summary>
        public static string SaveFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "save");
        /// <summary>Seconds of game time per frame at time scale 1.</summary>
        public static float FrameTime = 0.02f;
        /// <summary>Whether log lines are written to the console as well as kept in Log.</summary>
        public static bool Echo = true;
        public static readonly List<string> Log = new List<string>();
        /// <summary>Errors and exceptions logged, also those thrown by a message the loop sent.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>What a scene holds: called when a scene of that name is loaded.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static void Frame() { World.Frame(); }
        public static void Frames(int count) { for (int i = 0; i < count; i++) World.Frame(); }
        /// <summary>Runs frames until the given real seconds have passed.</summary>
        public static void RunFor(float seconds) { Frames(Mathf.CeilToInt(seconds / FrameTime - 0.001f)); }

        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }
        /// <summary>The key is down for the next frame and up after it.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void SetMouseButton(int button, bool held) { Input.SetMouse(button, held); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetButton(string button, bool held) { Input.SetKeyName(button, held); }

        /// <summary>Empties the world: every object, pending call, loaded asset, scene builder and log line, the
        /// input, the clocks, the static state of the stand-ins and of the given assemblies. PlayerPrefs are read
        /// back from the save folder when keepSaves is set, and wiped otherwise.</summary>
        public static void Reset(bool keepSaves, params Assembly[] alsoReset)
        {
            World.Clear();
            Log.Clear();
            Errors.Clear();
            Scenes.Clear();
            StaticState.Reset(typeof(EngineHost).Assembly);
            foreach (Assembly a in alsoReset) StaticState.Reset(a);
            if (keepSaves) PlayerPrefs.Load(); else PlayerPrefs.DeleteAll();
        }
        public static void Reset(params Assembly[] alsoReset) { Reset(false, alsoReset); }
        /// <summary>A restart of the game: the world is emptied, the saved PlayerPrefs are kept.</summary>
        public static void Restart(params Assembly[] alsoReset) { Reset(true, alsoReset); }
    }

    /// <summary>Puts the static fields of an assembly back to what they held before its first run.</summary>
    internal static class StaticState
    {
        class Entry { public FieldInfo field; public object value; public object[] items; public DictionaryEntry[] pairs; }
        static readonly Dictionary<Assembly, List<Entry>> snapshots = new Dictionary<Assembly, List<Entry>>();

        internal static void Reset(Assembly asm)
        {
            List<Entry> entries;
            if (!snapshots.TryGetValue(asm, out entries))
            {
                snapshots[asm] = entries = Take(asm);
                return;
            }
            foreach (Entry e in entries)
            {
                if (!e.field.IsInitOnly) e.field.SetValue(null, e.value);
                if (e.items != null)
                {
                    Type ct = e.value.GetType();
                    ct.GetMethod("Clear", Type.EmptyTypes).Invoke(e.value, null);
                    MethodInfo add = ct.GetMethod("Add");
                    foreach (object o in e.items) add.Invoke(e.value, new[] { o });
                }
                if (e.pairs != null) { IDictionary d = (IDictionary)e.value; d.Clear(); foreach (DictionaryEntry p in e.pairs) d[p.Key] = p.Value; }
            }
        }

        static List<Entry> Take(Assembly asm)
        {
            List<Entry> list = new List<Entry>();
            foreach (Type t in asm.GetTypes())
            {
                if (t.ContainsGenericParameters || t == typeof(EngineHost) || t == typeof(StaticState)) continue;
                try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle); } catch (Exception) { continue; }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    Entry e = new Entry { field = f, value = f.GetValue(null) };
                    if (e.value is IDictionary d) { e.pairs = new DictionaryEntry[d.Count]; d.CopyTo(e.pairs, 0); }
                    else if (e.value is IEnumerable c && !(e.value is Array) && !(e.value is string) && e.value.GetType().GetMethod("Clear", Type.EmptyTypes) != null && e.value.GetType().GetMethod("Add") != null)
                        e.items = c.Cast<object>().ToArray();
                    if (!f.IsInitOnly || e.items != null || e.pairs != null) list.Add(e);
                }
            }
            return list;
        }
    }

    internal static class World
    {
        internal static bool buildingAsset;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        class InvokeEntry { public MonoBehaviour target; public string method; public float due; }

        internal static void Clear()
        {
            foreach (GameObject g in roots) MarkDestroyed(g);
            roots.Clear(); behaviours.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); invokes.Clear();
        }
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform t in g.transform.children) MarkDestroyed(t.gameObject);
        }

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return roots.IndexOf(go); }
        internal static GameObject[] Roots() { return roots.Where(r => !r.destroyed).ToArray(); }
        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject r in Roots()) foreach (GameObject g in Subtree(r)) yield return g;
        }
        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray()) foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in AllGameObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.GetComponents(type)) yield return c;
            }
        }

        /// <summary>Turns a loaded asset's subtree into scene objects, or back.</summary>
        internal static void SetAssetFlag(GameObject go, bool asset)
        {
            foreach (GameObject g in Subtree(go).ToArray())
            {
                if (g.isAsset == asset) continue;
                g.isAsset = asset;
                g.activeState = false;
                if (!asset) foreach (Component c in g.components) if (c is Behaviour b) behaviours.Add(b);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c.gameObject.isAsset || !(c is Behaviour b)) return;
            behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) Activate(b);
        }

        static void Activate(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledFlag && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
        }
        static void Deactivate(Behaviour b)
        {
            if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable where an object's activeInHierarchy has changed.</summary>
        internal static void RefreshActive(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.activeState)
            {
                go.activeState = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Behaviour b) || c.destroyed) continue;
                    if (now) Activate(b);
                    else { Deactivate(b); if (b is MonoBehaviour m) Coroutines.Stop(m, r => true); }
                }
            }
            foreach (Transform t in go.transform.children.ToArray()) RefreshActive(t.gameObject);
        }
        internal static void RefreshEnabled(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy || b.destroyed) return;
            if (b.enabledFlag) Activate(b); else Deactivate(b);
        }

        internal static void Send(Behaviour b, string message)
        {
            try { Messages.Call(b, message, null, false); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!obj.destroyQueued) { obj.destroyQueued = true; destroyQueue.Add(obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) if (c is Behaviour b) { Deactivate(b); StopCalls(b); }
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                roots.Remove(go);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) { c.destroyed = true; if (c is Behaviour b) behaviours.Remove(b); }
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Deactivate(b); StopCalls(b);
                    if (b.awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void StopCalls(Behaviour b)
        {
            if (!(b is MonoBehaviour m)) return;
            Coroutines.Stop(m, r => true);
            CancelInvoke(m);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour target)
        {
            invokes.RemoveAll(i => i.target == (object)target);
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(e)) continue;
                if (e.target.destroyed) { invokes.Remove(e); continue; }
                if (e.due > Time.time) continue;
                invokes.Remove(e);
                try
                {
                    if (!Messages.Call(e.target, e.method, null, false))
                        Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        static bool Ready(Behaviour b) { return !b.destroyed && b.started && b.isActiveAndEnabled; }

        internal static void Frame()
        {
            Time.Advance(EngineHost.FrameTime);
            Input.BeginFrame();
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            // FixedUpdate and the physics step run exactly once per frame here, and not at all
            // while timeScale is 0. Unity instead runs them zero or more times per frame, as many
            // as its fixed timestep needs to keep pace with game time.
            if (Time.timeScale > 0f)
            {
                foreach (Behaviour b in behaviours.ToArray()) if (Ready(b)) Send(b, "FixedUpdate");
                Physics.Step();
            }
            foreach (Behaviour b in behaviours.ToArray()) if (Ready(b)) Send(b, "Update");
            RunInvokes();
            Coroutines.Step();
            foreach (Behaviour b in behaviours.ToArray()) if (Ready(b)) Send(b, "LateUpdate");
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in timedDestroys.ToArray())
                if (d.Value <= Time.time) { timedDestroys.Remove(d); QueueDestroy(d.Key, 0f); }
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            SceneManagement.SceneManager.ProcessPendingLoad();
        }

        /// <summary>Destroys every root that was not kept with DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject r in Roots()) if (!r.dontDestroyOnLoad) DestroyNow(r);
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal bool done;
        internal object waitingOn;
        internal int readyFrame;
        internal float readyTime;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner.gameObject == null ? "" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; running.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.readyFrame = Time.frameCount + 1;
                c.readyTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }
        static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

        static bool IsReady(Coroutine c)
        {
            if (Time.frameCount < c.readyFrame) return false;
            object w = c.waitingOn;
            if (w is WaitForSeconds) return Time.time >= c.readyTime;
            if (w is Coroutine other) return other.done;
            return true;
        }

        internal static void Step()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { Finish(c); continue; }
                if (IsReady(c)) Advance(c);
            }
        }
    }

    /// <summary>Instantiate: copies an object with its children and components, and the fields Unity would
    /// serialize; references inside the copied hierarchy point at the copies.</summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An object that is neither a GameObject nor a Component is copied with
                // MemberwiseClone, so its reference fields are shared with the original. Unity
                // copies such an object through its serialized data, which gives the copy its own
                // serialized lists, arrays and nested objects.
                Object copy = (Object)memberwiseClone.Invoke(original, null);
                copy.instanceId = Object.NextId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool was = World.buildingAsset;
            World.buildingAsset = true;
            GameObject clone;
            try { clone = Build(source, map); }
            finally { World.buildingAsset = was; }
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component c && !(pair.Key is Transform)) CopyFields(c, pair.Value, map, 0);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            Transform s = source.transform;
            if (!was)
            {
                World.SetAssetFlag(clone, false);
                World.AddRoot(clone);
            }
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldSpace) { t.position = s.position; t.rotation = s.rotation; }
            World.RefreshActive(clone);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag; dst.layer = src.layer; dst.activeSelfFlag = src.activeSelfFlag;
            map[src] = dst;
            if (src.transform is RectTransform) dst.ReplaceTransform((Transform)Activator.CreateInstance(src.transform.GetType(), true));
            Transform st = src.transform, dt = dst.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            map[st] = dt;
            if (st is RectTransform) CopyFields(st, dt, map, 0);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(dst);
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                dst.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = Build(child.gameObject, map);
                cc.transform.SetParent(dt, false);
            }
            return dst;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }
        static bool SerializableType(Type t)
        {
            // Any struct counts as serializable in this stub. Unity serializes only its own
            // built-in value types and structs marked Serializable, and leaves other struct fields
            // out of the copy.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            // A list of lists, or a list of arrays, is accepted here because only the element type
            // is checked. Unity does not serialize such nested containers.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable;
        }
        /// <summary>The fields Unity would serialize; with engineState, also every field the stand-in's own
        /// components keep their state in (what Unity keeps in its native serialized data).</summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type, bool engineState)
        {
            for (Type t = type; t != null && t != typeof(Transform) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Serialized(f) || (engineState && t.Assembly == typeof(Object).Assembly && !f.IsStatic && !f.IsInitOnly)) yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            bool engine = src.GetType().Assembly == typeof(Object).Assembly;
            foreach (FieldInfo f in SerializedFields(src.GetType(), true)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth, engine));
        }
        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool engine = false)
        {
            if (v == null) return null;
            if (v is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsValueType || t == typeof(string)) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in l) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (!SerializableType(t)) return engine ? v : null;
            object instance = New(t);
            CopyFields(v, instance, map, depth + 1);
            return instance;
        }
        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>What a scene's deserialisation leaves in a new component: serialized strings, lists, arrays and
        /// serializable objects that the script leaves null are empty instead.</summary>
        internal static void ApplySerializationDefaults(object target) { Defaults(target, 0); }
        static void Defaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType(), false))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != target.GetType())
                {
                    object v = New(t);
                    f.SetValue(target, v);
                    Defaults(v, depth + 1);
                }
            }
        }
    }
}
