// Stand-in for Unity's player loop (UnityEngine): the host drives frames; objects, lifecycle messages, coroutines and destroys live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Host API: the caller (program or test) steps the engine frame by frame.</summary>
    public static class StandIn
    {
        // ---- host API ---------------------------------------------------------------------------

        /// <summary>Where Debug.Log writes (default Console.WriteLine); tests can capture.</summary>
        public static Action<string> LogSink = Console.WriteLine;

        /// <summary>Other stand-in parts clear their state here.</summary>
        public static event Action OnReset;

        /// <summary>Raised each frame after Time advances, before Start/Update.</summary>
        public static event Action BeforeUpdate;

        public static int FrameCount => s_frameCount;

        /// <summary>True once Application.Quit was called (the host should stop stepping).</summary>
        public static bool QuitRequested => Application.s_quitRequested;

        /// <summary>One frame: Time, BeforeUpdate, Start, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            if (s_inStep) throw new InvalidOperationException("StandIn.Step is not re-entrant.");
            s_inStep = true;
            try
            {
                s_frameCount++;
                // The frame's time step is whatever the caller passes (one sixtieth of a second by
                // default), not the measured time since the last frame as in Unity.
                Time.Advance(deltaTime);
                Input.BeginFrame();
                RaiseEach(BeforeUpdate);

                Behaviour[] snapshot = s_behaviours.ToArray();

                s_startStamp++;
                foreach (Behaviour b in snapshot)
                {
                    if (b.m_started || b.m_destroyed || !b.m_enabled || b.m_createdStamp >= s_startStamp) continue;
                    if ((object)b.m_gameObject == null || !b.m_gameObject.m_live) continue;
                    b.m_started = true;
                    object r = Send(b, Msg.Start);
                    if (r is IEnumerator routine && b is MonoBehaviour mb && !mb.m_destroyed && mb.m_gameObject.m_live)
                        StartCoroutine(mb, routine, "Start");
                }

                // Unity's FixedUpdate physics step has no counterpart in this loop, so FixedUpdate
                // is never sent. Each frame runs Update, then coroutines, then LateUpdate.
                foreach (Behaviour b in snapshot) if (Runnable(b)) Send(b, Msg.Update);
                RunCoroutines(false);
                foreach (Behaviour b in snapshot) if (Runnable(b)) Send(b, Msg.LateUpdate);
                // OnGUI is sent exactly once per frame here. Unity calls OnGUI once for each GUI
                // event, so it can run several times in one frame, with at least a layout and a
                // repaint pass.
                foreach (Behaviour b in snapshot) if (Runnable(b)) Send(b, Msg.OnGUI);

                s_inEndOfFrame = true;
                RunCoroutines(true);
                s_inEndOfFrame = false;

                ProcessDestroyQueue();
                Compact();
            }
            finally
            {
                s_inStep = false;
                s_inEndOfFrame = false;
            }
        }

        /// <summary>Destroys every object at once, clears coroutines, Time and Input, then raises OnReset.</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 4; pass++)
            {
                var roots = new List<GameObject>();
                foreach (GameObject g in s_gameObjects)
                    if (!g.m_destroyed && (object)g.m_transform != null && (object)g.m_transform.m_parent == null) roots.Add(g);
                var sos = new List<ScriptableObject>(s_scriptableObjects);
                s_scriptableObjects.Clear();
                if (roots.Count == 0 && sos.Count == 0) break;
                foreach (GameObject g in roots) DestroyNow(g);
                foreach (ScriptableObject so in sos) DestroyNow(so);
                s_gameObjects.RemoveAll(g => g.m_destroyed);
            }
            foreach (Coroutine c in s_coroutines) c.m_done = true;
            s_gameObjects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_scriptableObjects.Clear();
            s_frameCount = 0;
            s_startStamp = 0;
            s_inStep = false;
            s_inEndOfFrame = false;
            s_creatingAssets = 0;
            ActiveSceneId = 0;
            Time.ResetState();
            Input.ResetState();
            Application.s_quitRequested = false;
            RaiseEach(OnReset);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour that has it.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
                if (!b.m_destroyed && (object)b.m_gameObject != null && b.m_gameObject.m_live) Send(b, Msg.OnApplicationPause, paused);
        }

        /// <summary>Sends OnApplicationFocus(hasFocus) to every active behaviour that has it.</summary>
        public static void SendApplicationFocus(bool hasFocus)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
                if (!b.m_destroyed && (object)b.m_gameObject != null && b.m_gameObject.m_live) Send(b, Msg.OnApplicationFocus, hasFocus);
        }

        /// <summary>
        /// A prefab-like asset root: the object, its components and anything parented under it are never awoken,
        /// updated or found; Instantiate makes live copies. (Resources/Addressables build prefabs with it.)
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            s_creatingAssets++;
            try { return new GameObject(name); }
            finally { s_creatingAssets--; }
        }

        // ---- shared state (one assembly: other stand-in parts may use these) --------------------

        internal const int DontDestroyOnLoadSceneId = -1;
        /// <summary>Scene that new root objects belong to (SceneManagement sets it).</summary>
        internal static int ActiveSceneId;

        internal static GameObject s_constructingOwner;
        internal static Type s_constructingType;
        internal static int s_creatingAssets;

        static int s_frameCount;
        static int s_startStamp;
        static bool s_inStep;
        static bool s_inEndOfFrame;

        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> s_destroyQueue = new List<(Object, float)>();
        static readonly List<ScriptableObject> s_scriptableObjects = new List<ScriptableObject>();

        /// <summary>Live GameObjects that are in a scene (not prefab assets).</summary>
        internal static IEnumerable<GameObject> SceneGameObjects()
        {
            for (int i = 0; i < s_gameObjects.Count; i++)
            {
                GameObject g = s_gameObjects[i];
                if (!g.m_destroyed && !g.IsAssetTree) yield return g;
            }
        }

        internal static void RegisterGameObject(GameObject go) => s_gameObjects.Add(go);
        internal static void RegisterScriptableObject(ScriptableObject so) => s_scriptableObjects.Add(so);

        static void RaiseEach(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action a in handlers.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static bool Runnable(Behaviour b)
            => b.m_started && !b.m_destroyed && b.m_enabled && (object)b.m_gameObject != null && b.m_gameObject.m_live;

        static void Compact()
        {
            s_gameObjects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // ---- hierarchy helpers ------------------------------------------------------------------

        /// <summary>The object and all its descendants, depth first, parents before children.</summary>
        internal static IEnumerable<GameObject> DepthFirst(GameObject root)
        {
            if ((object)root == null || root.m_destroyed) yield break;
            yield return root;
            if ((object)root.m_transform == null) yield break;
            foreach (Transform child in root.m_transform.m_children.ToArray())
                foreach (GameObject g in DepthFirst(child.m_gameObject))
                    yield return g;
        }

        internal static IEnumerable<GameObject> RootGameObjectsOf(GameObject go)
        {
            int scene = go.SceneId;
            bool asset = go.IsAssetTree;
            foreach (GameObject g in s_gameObjects)
                if (!g.m_destroyed && (object)g.m_transform.m_parent == null && g.m_sceneId == scene && g.m_isAsset == asset)
                    yield return g;
        }

        internal static void SetRootSiblingIndex(GameObject go, int index)
        {
            var roots = new List<GameObject>(RootGameObjectsOf(go));
            roots.Remove(go);
            if (index < 0) index = 0;
            s_gameObjects.Remove(go);
            if (index >= roots.Count) { s_gameObjects.Add(go); return; }
            s_gameObjects.Insert(s_gameObjects.IndexOf(roots[index]), go);
        }

        internal static IEnumerable<Object> EnumerateSceneObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject g in SceneGameObjects())
                    if (includeInactive || g.activeInHierarchy) yield return g;
                yield break;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                foreach (ScriptableObject so in s_scriptableObjects.ToArray())
                    if (!so.m_destroyed && type.IsInstanceOfType(so)) yield return so;
                yield break;
            }
            foreach (GameObject g in SceneGameObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- components and messages ------------------------------------------------------------

        internal static Component AddComponent(GameObject go, Type type)
        {
            if ((object)go == null || go.m_destroyed) throw new NullReferenceException("AddComponent on a destroyed GameObject.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type '" + type + "'.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) return go.m_transform as RectTransform ?? ReplaceTransform(go);
                return null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && c.GetType() == type)
                    {
                        Debug.LogWarning("The component " + type.Name + " can't be added because " + go.name + " already contains the same component.");
                        return null;
                    }
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && (object)go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);

            Component comp;
            GameObject prevOwner = s_constructingOwner;
            Type prevType = s_constructingType;
            s_constructingOwner = go;
            s_constructingType = type;
            try { comp = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            catch (Exception e) { Debug.LogException(e); return null; }
            finally { s_constructingOwner = prevOwner; s_constructingType = prevType; }

            go.AttachComponent(comp);
            if (comp is Behaviour b)
            {
                b.m_createdStamp = s_startStamp;
                s_behaviours.Add(b);
                try { b.OnStandInCreated(); }
                catch (Exception e) { Debug.LogException(e, b); }
                if (go.m_live) b.GoLive();
            }
            return comp;
        }

        static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.m_transform;
            var rt = new RectTransform { m_gameObject = go };
            rt.m_parent = old.m_parent;
            if ((object)old.m_parent != null)
            {
                int i = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[i] = rt;
            }
            rt.m_children = old.m_children;
            foreach (Transform c in rt.m_children) c.m_parent = rt;
            old.m_children = new List<Transform>();
            old.m_parent = null;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.localPosition = old.m_localPosition;
            go.m_components[go.m_components.IndexOf(old)] = rt;
            go.m_transform = rt;
            old.m_destroyed = true;
            return rt;
        }

        internal enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationPause, OnApplicationFocus, OnApplicationQuit }

        static readonly string[] s_msgNames = Enum.GetNames(typeof(Msg));
        static readonly Dictionary<Type, MethodInfo[]> s_msgTables = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] MessageTable(Type type)
        {
            if (s_msgTables.TryGetValue(type, out MethodInfo[] table)) return table;
            table = new MethodInfo[s_msgNames.Length];
            for (int m = 0; m < s_msgNames.Length; m++)
            {
                bool boolArg = m == (int)Msg.OnApplicationPause || m == (int)Msg.OnApplicationFocus;
                Type[] sig = boolArg ? new[] { typeof(bool) } : Type.EmptyTypes;
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    MethodInfo mi = t.GetMethod(s_msgNames[m],
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
                    if (mi != null && !mi.IsGenericMethodDefinition) { table[m] = mi; break; }
                }
            }
            s_msgTables[type] = table;
            return table;
        }

        /// <summary>Sends a lifecycle message by reflection; an exception is logged and the loop goes on.</summary>
        internal static object Send(Object target, Msg msg, object arg = null)
        {
            MethodInfo mi = MessageTable(target.GetType())[(int)msg];
            if (mi == null) return null;
            try
            {
                return mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        // ---- destroy ----------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            s_destroyQueue.Add((obj, t > 0f ? Time.time + t : float.NegativeInfinity));
        }

        /// <summary>True while obj waits to be destroyed at the end of this frame (Unity destroys it before drawing).</summary>
        internal static bool DestroyQueued(Object obj)
        {
            foreach (var (queued, due) in s_destroyQueue)
                if ((object)queued == obj && due <= Time.time) return true;
            return false;
        }

        static void ProcessDestroyQueue()
        {
            if (s_destroyQueue.Count == 0) return;
            var due = new List<Object>();
            for (int i = 0; i < s_destroyQueue.Count; i++)
            {
                if (s_destroyQueue[i].due <= Time.time)
                {
                    due.Add(s_destroyQueue[i].obj);
                    s_destroyQueue.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    Send(so, Msg.OnDisable);
                    Send(so, Msg.OnDestroy);
                    so.m_destroyed = true;
                    s_scriptableObjects.Remove(so);
                    break;
                default:
                    obj.m_destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>(DepthFirst(go));
            foreach (GameObject g in all)
            {
                if (g.m_destroyed) continue;
                bool wasLive = g.m_live;
                g.m_live = false;
                foreach (Component c in g.m_components.ToArray())
                    if (c is Behaviour b && !b.m_destroyed && wasLive) b.GoDead();
            }
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray())
                    if (c is Behaviour b && !b.m_destroyed && b.m_awoken)
                    {
                        b.m_awoken = false;
                        if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                        Send(b, Msg.OnDestroy);
                    }
            Transform t = go.m_transform;
            if ((object)t != null && (object)t.m_parent != null) t.m_parent.m_children.Remove(t);
            foreach (GameObject g in all)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                }
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_enabledSent) { b.m_enabledSent = false; Send(b, Msg.OnDisable); }
                if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                if (b.m_awoken) { b.m_awoken = false; Send(b, Msg.OnDestroy); }
            }
            c.m_destroyed = true;
            c.m_gameObject?.m_components.Remove(c);
        }

        // ---- coroutines -------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_destroyed || (object)owner.m_gameObject == null || !owner.m_gameObject.m_live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            s_coroutines.Add(c);
            Advance(c);
            // As Unity does, a coroutine that ends within its first step gives no handle.
            return c.m_done ? null : c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines)
                if (!c.m_done && ReferenceEquals(c.m_owner, owner) && (match == null || match(c)))
                    c.m_done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            Coroutine[] snapshot = s_coroutines.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (c.m_done) continue;
                MonoBehaviour owner = c.m_owner;
                if (owner.m_destroyed || (object)owner.m_gameObject == null || !owner.m_gameObject.m_live) { c.m_done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.m_wait)
            {
                case Coroutine.Wait.EndOfFrame: return endOfFrame && s_frameCount >= c.m_resumeFrame;
                case Coroutine.Wait.NextFrame: return !endOfFrame && s_frameCount > c.m_yieldFrame;
                case Coroutine.Wait.Seconds: return !endOfFrame && s_frameCount > c.m_yieldFrame && Time.time >= c.m_resumeTime;
                case Coroutine.Wait.Coroutine: return !endOfFrame && (c.m_waitCoroutine == null || c.m_waitCoroutine.m_done);
                case Coroutine.Wait.Async: return !endOfFrame && s_frameCount > c.m_yieldFrame && (c.m_waitAsync == null || c.m_waitAsync.isDone);
                default: return false;
            }
        }

        /// <summary>Coroutines waiting on a finished one resume at once, as in Unity.</summary>
        static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine w in s_coroutines.ToArray())
            {
                if (w.m_done || w.m_wait != Coroutine.Wait.Coroutine || !ReferenceEquals(w.m_waitCoroutine, finished)) continue;
                MonoBehaviour owner = w.m_owner;
                if (owner.m_destroyed || (object)owner.m_gameObject == null || !owner.m_gameObject.m_live) { w.m_done = true; continue; }
                Advance(w);
            }
        }

        /// <summary>Runs the coroutine to its next yield; nested IEnumerators run inline, the parent resumes when they finish.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack[c.m_stack.Count - 1];
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_owner);
                    c.m_done = true;
                    return;
                }
                if (c.m_done) return;
                if (!moved)
                {
                    c.m_stack.RemoveAt(c.m_stack.Count - 1);
                    if (c.m_stack.Count == 0) { c.m_done = true; ResumeWaiters(c); return; }
                    continue;
                }
                object y = top.Current;
                c.m_yieldFrame = s_frameCount;
                c.m_waitCoroutine = null;
                c.m_waitAsync = null;
                switch (y)
                {
                    case null:
                        c.m_wait = Coroutine.Wait.NextFrame;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_wait = Coroutine.Wait.EndOfFrame;
                        c.m_resumeFrame = s_inEndOfFrame || !s_inStep ? s_frameCount + 1 : s_frameCount;
                        return;
                    case WaitForSeconds ws:
                        c.m_wait = Coroutine.Wait.Seconds;
                        c.m_resumeTime = Time.time + ws.m_Seconds;
                        return;
                    case Coroutine other:
                        c.m_wait = Coroutine.Wait.Coroutine;
                        c.m_waitCoroutine = other;
                        return;
                    case AsyncOperation op:
                        c.m_wait = Coroutine.Wait.Async;
                        c.m_waitAsync = op;
                        return;
                    case IEnumerator nested:
                        if (c.m_stack.Count > 1000) { Debug.LogError("Coroutine nesting too deep."); c.m_done = true; return; }
                        c.m_stack.Add(nested);
                        continue;
                    default:
                        c.m_wait = Coroutine.Wait.NextFrame;
                        return;
                }
            }
        }

        // ---- Instantiate ------------------------------------------------------------------------

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

            if ((object)srcGo == null)
            {
                Object copy = original.CloneShallow();
                copy.NewInstanceId();
                copy.m_destroyed = false;
                copy.m_name = original.m_name + "(Clone)";
                map[original] = copy;
                RemapFields(copy, copy.GetType(), map, 0);
                if (copy is ScriptableObject so)
                {
                    RegisterScriptableObject(so);
                    Send(so, Msg.Awake);
                    Send(so, Msg.OnEnable);
                }
                return copy;
            }

            GameObject dstRoot = CloneTree(srcGo, map, true);
            foreach (object v in new List<object>(map.Values))
                if (v is Component comp) RemapFields(comp, comp.GetType(), map, 0);

            dstRoot.m_sceneId = ActiveSceneId;
            foreach (GameObject g in DepthFirst(dstRoot))
            {
                RegisterGameObject(g);
                foreach (Component c in g.m_components)
                    if (c is Behaviour b) { b.m_createdStamp = s_startStamp; s_behaviours.Add(b); }
            }

            Transform srcT = srcGo.m_transform, dstT = dstRoot.m_transform;
            if (placement.HasValue)
            {
                if ((object)parent != null) { dstT.m_parent = parent; parent.m_children.Add(dstT); }
                dstT.rotation = placement.Value.rotation;
                dstT.position = placement.Value.position;
            }
            else if ((object)parent != null)
            {
                Vector3 wp = srcT.position, ws = srcT.lossyScale;
                Quaternion wr = srcT.rotation;
                dstT.m_parent = parent;
                parent.m_children.Add(dstT);
                if (worldPositionStays)
                {
                    dstT.rotation = wr;
                    Vector3 ps = parent.lossyScale;
                    dstT.localScale = new Vector3(ps.x == 0f ? ws.x : ws.x / ps.x, ps.y == 0f ? ws.y : ws.y / ps.y, ps.z == 0f ? ws.z : ws.z / ps.z);
                    dstT.position = wp;
                }
            }
            else if ((object)srcT.m_parent != null)
            {
                dstT.rotation = srcT.rotation;
                dstT.position = srcT.position;
            }

            foreach (GameObject g in DepthFirst(dstRoot))
                foreach (Component c in g.m_components.ToArray())
                    if (c is Behaviour b)
                    {
                        try { b.OnStandInCreated(); }
                        catch (Exception e) { Debug.LogException(e, b); }
                    }
            dstRoot.RefreshLive();
            return original is GameObject ? dstRoot : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, bool isRoot)
        {
            var dst = new GameObject(true)
            {
                m_name = isRoot ? src.m_name + "(Clone)" : src.m_name,
                tag = src.tag,
                layer = src.layer,
                m_activeSelf = src.m_activeSelf,
            };
            map[src] = dst;
            foreach (Component comp in src.m_components)
            {
                if (comp.m_destroyed) continue;
                var cc = (Component)comp.CloneShallow();
                cc.NewInstanceId();
                cc.m_destroyed = false;
                cc.m_gameObject = dst;
                if (cc is Transform t)
                {
                    t.m_parent = null;
                    t.m_children = new List<Transform>();
                    dst.m_transform = t;
                }
                if (cc is Behaviour b)
                {
                    b.m_awoken = false;
                    b.m_enabledSent = false;
                    b.m_started = false;
                }
                dst.m_components.Add(cc);
                map[comp] = cc;
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                GameObject cd = CloneTree(child.m_gameObject, map, false);
                cd.m_transform.m_parent = dst.m_transform;
                dst.m_transform.m_children.Add(cd.m_transform);
            }
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_mayHoldRefs = new Dictionary<Type, bool>();

        static bool IsEngineBookkeeping(Type declaring)
            => declaring == typeof(Object) || declaring == typeof(Component) || declaring == typeof(Behaviour)
            || declaring == typeof(MonoBehaviour) || declaring == typeof(Transform) || declaring == typeof(RectTransform)
            || declaring == typeof(GameObject);

        static FieldInfo[] RemappableFields(Type type)
        {
            if (s_fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsEngineBookkeeping(t)) continue;
                // Every declared instance field is walked, whether or not it is public or marked
                // [SerializeField] or [NonSerialized]. Unity's Instantiate copies only serialized
                // fields and leaves the rest at the values the constructor gives them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (MayHoldRefs(f.FieldType)) list.Add(f);
            }
            fields = list.ToArray();
            s_fieldCache[type] = fields;
            return fields;
        }

        static bool MayHoldRefs(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsPointer || t == typeof(decimal)) return false;
            if (!t.IsValueType) return true;
            if (s_mayHoldRefs.TryGetValue(t, out bool r)) return r;
            s_mayHoldRefs[t] = false; // recursion guard
            r = false;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (MayHoldRefs(f.FieldType)) { r = true; break; }
            s_mayHoldRefs[t] = r;
            return r;
        }

        static void RemapFields(object target, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in RemappableFields(type))
            {
                object v = f.GetValue(target);
                object nv = RemapValue(v, map, depth);
                if (!ReferenceEquals(v, nv) || f.FieldType.IsValueType) f.SetValue(target, nv);
            }
        }

        /// <summary>
        /// Copy rule for Instantiate: references to objects inside the copied tree point at their copies; arrays, lists,
        /// dictionaries, hash sets and [Serializable] plain classes/structs get their own copies; delegates (and lists of
        /// them, such as event listeners added at run time) are dropped, as Unity does not serialise them; anything else stays shared.
        /// </summary>
        static object RemapValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            // A plain object reached twice maps to the same copy, so two fields that shared it
            // still share its copy. Unity serialises [Serializable] classes inline unless
            // [SerializeReference] is used, so in Unity those fields would get separate copies.
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            if (v is Delegate) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 16) return v;
            if (t.IsArray)
            {
                var arr = (Array)v;
                if (arr.Rank == 1 && typeof(Delegate).IsAssignableFrom(t.GetElementType()))
                    return map[v] = Array.CreateInstance(t.GetElementType(), 0);
                var copy = (Array)arr.Clone();
                map[v] = copy;
                if (arr.Rank == 1 && MayHoldRefs(t.GetElementType()))
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(RemapValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType)
            {
                Type def = t.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    var src = (IList)v;
                    var list = (IList)Activator.CreateInstance(t, src.Count);
                    map[v] = list;
                    if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return list; // runtime listeners are not copied
                    bool deep = MayHoldRefs(t.GetGenericArguments()[0]);
                    foreach (object item in src) list.Add(deep ? RemapValue(item, map, depth + 1) : item);
                    return list;
                }
                // Dictionary and HashSet contents are copied into the clone here. Unity does not
                // serialise these types, so in Unity a copy made by Instantiate keeps only what
                // its constructor or field initialiser builds.
                if (def == typeof(Dictionary<,>))
                {
                    var src = (IDictionary)v;
                    var dict = (IDictionary)Activator.CreateInstance(t, t.GetProperty("Comparer").GetValue(v));
                    map[v] = dict;
                    foreach (DictionaryEntry e in src) dict[RemapValue(e.Key, map, depth + 1)] = RemapValue(e.Value, map, depth + 1);
                    return dict;
                }
                if (def == typeof(HashSet<>))
                {
                    object set = Activator.CreateInstance(t, t.GetProperty("Comparer").GetValue(v));
                    map[v] = set;
                    MethodInfo add = t.GetMethod("Add");
                    foreach (object item in (IEnumerable)v) add.Invoke(set, new[] { RemapValue(item, map, depth + 1) });
                    return set;
                }
            }
            if (t.IsValueType)
            {
                if (!MayHoldRefs(t)) return v;
                RemapFields(v, t, map, depth + 1); // v is already a boxed copy
                return v;
            }
#pragma warning disable SYSLIB0050 // [Serializable] is what Unity's serialiser looks at
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System"))
            {
                object copy = s_memberwiseClone.Invoke(v, null);
                map[v] = copy;
                RemapFields(copy, t, map, depth + 1);
                return copy;
            }
#pragma warning restore SYSLIB0050
            return v;
        }
    }
}
