// Stand-in for Unity's player loop: not Unity, a plain engine that runs the game's scripts.
// Host.Step runs one frame on a fixed simulated step (Start, FixedUpdate and physics, Update,
// coroutines, animation and tweens, LateUpdate, then the deferred destroys and scene loads).
// The start (player/) and the tests call it; nothing in the game does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        // One frame of simulated time, unscaled.
        public const float FrameTime = 0.02f;

        // Application.persistentDataPath: where the save goes; a test or a second player points it elsewhere.
        public static string DataPath { get; set; } =
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "zombie-defence");

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_Delayed = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float s_FixedAccumulator;
        internal static string s_PendingScene;
        internal static AsyncOperation s_PendingAsync;
        internal static int s_Frame;

        // Every live object of the scenes, in creation order.
        internal static IEnumerable<GameObject> Objects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
                if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
        }

        internal static void Register(GameObject go)
        {
            go.m_Asset = false;
            s_Objects.Add(go);
            foreach (Component c in go.m_Components) s_Components.Add(c);
        }

        internal static void Added(Component c)
        {
            if (c.m_GameObject.m_Asset) return;
            s_Components.Add(c);
            Refresh(c);
        }

        /// <summary>
        /// Nothing happens here when an object gets a new parent, so no script hears of it, while
        /// Unity sends OnTransformParentChanged to the moved object's scripts.
        /// </summary>
        internal static void Reparented(GameObject go)
        {
        }

        // Brings a component in line with its object's state: Awake on first activation, then
        // OnEnable/OnDisable as it becomes live or not.
        internal static void Refresh(Component c)
        {
            if (c.m_Destroyed || c.m_GameObject.m_Asset) return;
            bool active = c.m_GameObject.activeInHierarchy;
            if (!c.m_Awoken)
            {
                if (!active) return;
                c.m_Awoken = true;
                c.EngineAwake();
                if (c.m_Destroyed) return;
                active = c.m_GameObject.activeInHierarchy;
            }
            bool live = active && (!(c is Behaviour b) || b.m_Enabled);
            if (live && !c.m_Live)
            {
                c.m_Live = true;
                c.EngineEnable();
            }
            else if (!live && c.m_Live)
            {
                c.m_Live = false;
                c.EngineDisable();
            }
        }

        internal static void Refresh(GameObject go)
        {
            if (go.m_Asset || go.m_Destroyed) return;
            foreach (Transform t in go.transform.Walk(true).ToArray())
            {
                GameObject g = t.gameObject;
                if (!g.activeInHierarchy)
                    foreach (Component c in g.m_Components)
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                foreach (Component c in g.m_Components.ToArray()) Refresh(c);
            }
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (!s_StartQueue.Contains(mb)) s_StartQueue.Add(mb);
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (!mb.m_Live || mb.m_Started) continue;
                    mb.m_Started = true;
                    object r = Invoke(mb, "Start", null, false);
                    if (r is IEnumerator e) StartCoroutine(mb, e, null);
                }
            }
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod);
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        // Calls a message by name on one script, private ones included; an exception is logged and
        // the frame goes on, as in Unity.
        internal static object Invoke(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            MethodInfo m = hasArg ? Method(target.GetType(), name, 1) ?? Method(target.GetType(), name, 0) : Method(target.GetType(), name, 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Call(MonoBehaviour target, string name) { Invoke(target, name, null, false); }

        /// <summary>
        /// A message name that no script on the object defines is skipped silently in this stub,
        /// while Unity's SendMessage, with its default RequireReceiver option, logs an error for
        /// it.
        /// </summary>
        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Invoke(mb, name, value, value != null);
        }

        // Sends a message to every woken script, as Unity does for the application messages.
        public static void Broadcast(string name, object value)
        {
            foreach (Component c in s_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Invoke(mb, name, value, true);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, method);
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        static void RunCoroutines()
        {
            int n = s_Coroutines.Count;
            for (int i = 0; i < n && i < s_Coroutines.Count; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (c.m_Done) continue;
                if (c.m_Owner == null) { c.Stop(); continue; }
                if (c.Ready()) c.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void CallAll(string name, Func<MonoBehaviour, bool> when)
        {
            int n = s_Components.Count;
            for (int i = 0; i < n; i++)
            {
                if (!(s_Components[i] is MonoBehaviour mb) || !mb.m_Live || mb.m_Destroyed || !when(mb)) continue;
                if (Method(mb.GetType(), name, 0) != null) Call(mb, name);
            }
        }

        // Runs one frame of FrameTime seconds (scaled by Time.timeScale).
        public static void Step()
        {
            s_Frame++;
            if (s_PendingScene != null) LoadPendingScene();
            RunStarts();
            Time.unscaledDeltaTime = FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.time += Time.frameDelta;
            s_FixedAccumulator += Time.frameDelta;
            int steps = 0;
            // At most 10 fixed steps run in one frame, and any time left over stays in the
            // accumulator for later frames, while Unity bounds this catch-up with
            // Time.maximumDeltaTime instead.
            while (Time.fixedDeltaTime > 0 && s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f && steps++ < 10)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll("FixedUpdate", mb => mb.m_Started);
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            RunStarts();
            CallAll("Update", mb => mb.m_Started);
            RunCoroutines();
            int n = s_Components.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = s_Components[i];
                if (c.Ticks && c.m_Live && !c.m_Destroyed) c.EngineUpdate();
            }
            DG.Tweening.DOTween.Update();
            CallAll("LateUpdate", mb => mb.m_Started);
            Input.EndFrame();
            for (int i = s_Delayed.Count - 1; i >= 0; i--)
                if (s_Delayed[i].Key <= Time.time)
                {
                    s_DestroyQueue.Add(s_Delayed[i].Value);
                    s_Delayed.RemoveAt(i);
                }
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            if (s_PendingAsync != null) s_PendingAsync.Tick();
        }

        // Runs frames until the given simulated (unscaled) seconds have passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        // The application quits: OnApplicationQuit goes to every script, as Unity sends it.
        public static void Quit() { Broadcast("OnApplicationQuit", null); }

        // Destroys every object, kept ones too, and starts the clock again, so a test starts clean.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Components.Clear();
            s_StartQueue.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Delayed.Clear();
            s_PendingScene = null;
            s_PendingAsync = null;
            s_FixedAccumulator = 0;
            DG.Tweening.DOTween.KillAll();
            Time.Reset();
            Random.Seed(1);
            Input.Reset();
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            if (t > 0) s_Delayed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else s_DestroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                Transform[] tree = go.transform.Walk(true).ToArray();
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.m_Components.ToArray()) EndComponent(c);
                foreach (Transform t in tree) t.gameObject.m_Destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                // A request to destroy a Transform is ignored silently here, while Unity refuses
                // it and logs an error.
                if (comp is Transform) return;
                EndComponent(comp);
                comp.m_GameObject.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_GameObject.m_Asset)
            {
                if (c.m_Live)
                {
                    c.m_Live = false;
                    c.EngineDisable();
                }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.m_Awoken) c.EngineDestroy();
            }
            c.m_Destroyed = true;
        }

        // A load destroys every object that DontDestroyOnLoad did not keep, then the host puts the
        // new scene's objects in place through SceneManager.sceneLoaded.
        static void LoadPendingScene()
        {
            string name = s_PendingScene;
            s_PendingScene = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) DestroyNow(go);
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            SceneManager.Activate(name);
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> placed)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) ((Component)pair.Value).EngineCopied(c, o => Remap(o, map));
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (!source.m_Asset)
            {
                t.m_Position = source.transform.position;
                t.m_Rotation = source.transform.rotation;
            }
            if (parent != null)
            {
                Vector3 pos = t.m_Position;
                Quaternion rot = t.m_Rotation;
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldPositionStays)
                {
                    t.position = pos;
                    t.rotation = rot;
                }
            }
            if (placed != null)
            {
                t.position = placed.Item1;
                t.rotation = placed.Item2;
            }
            foreach (Transform each in t.Walk(true)) Register(each.gameObject);
            Refresh(copy);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true, src.transform.GetType());
            go.m_Active = src.m_Active;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            map[src] = go;
            map[src.transform] = go.transform;
            CopyFields(src.transform, go.transform, map);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cc.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize: public or [SerializeField], of a serializable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (Serializable(f.FieldType)) list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // The element type is checked again here, so an array or List whose elements are
            // arrays or Lists passes, while Unity's serializer does not keep such nested
            // collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsGenericType) return false;
            return t.IsSerializable;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object Remap(object o, Dictionary<object, object> map)
        {
            return o != null && map.TryGetValue(o, out object m) ? m : o;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field of a plain serializable class stays null in the copy, while Unity's
            // serializer does not keep null for such fields and gives the copy a new instance.
            if (v == null || v is string) return v;
            Type t = v.GetType();
            if (v is Object) return Remap(v, map);
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CopyValue(e, map));
                return copy;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            object obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, obj, map);
            return obj;
        }
    }
}
