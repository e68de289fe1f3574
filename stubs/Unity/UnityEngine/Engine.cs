// Stand-in for the Unity player loop: the host (stubs/Player, tests) calls Engine.Frame once a frame.
// Awake/OnEnable on add or activation, Start before the first Update, Update, FixedUpdate, coroutines,
// Destroy at the end of the frame, scene loads through the host's SceneBuilder, application messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Action> s_NextFrame = new List<Action>();
        static string s_PendingScene;
        static AsyncOperation s_PendingAsync;

        /// <summary>The host's part: builds the root objects of the named scene.</summary>
        public static Action<string> SceneBuilder;
        public static string ActiveScene { get; private set; }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        /// <summary>Every live GameObject at the top of a hierarchy, in creation order.</summary>
        public static List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null) roots.Add(go);
            return roots;
        }

        /// <summary>The host's part of a scene file: a blank view of T, its values set by setup, then put in the scene (Awake runs).</summary>
        public static T CreateSceneObject<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
        {
            var c = (T)Resources.BlankView(name, typeof(T));
            setup?.Invoke(c);
            if (parent != null) c.transform.SetParent(parent, false);
            Adopt(c.gameObject);
            return c;
        }

        /// <summary>Adds a component to a scene object as a scene file would: its serialized references bound to blank objects.</summary>
        public static T AddSceneComponent<T>(GameObject go) where T : Component => (T)Resources.AddBound(go, typeof(T));

        internal static void Adopt(GameObject go)
        {
            Register(go);
            if (go.activeInHierarchy) Activate(go, true);
        }

        static void Register(GameObject go)
        {
            if (go.m_IsAsset)
            {
                go.m_IsAsset = false;
                s_Objects.Add(go);
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            }
            foreach (Transform child in go.transform.m_Children) Register(child.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go.m_IsAsset || !(c is MonoBehaviour mb)) return;
            s_Behaviours.Add(mb);
            if (go.activeInHierarchy) Wake(mb, true);
        }

        internal static void ActivationChanged(GameObject go, bool active) => Activate(go, active);
        internal static void Reparented(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now != wasActive) Activate(go, now);
        }

        static void Activate(GameObject go, bool active)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Wake(mb, active);
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.gameObject, active);
        }

        static void Wake(MonoBehaviour mb, bool active)
        {
            if (active)
            {
                if (!mb.m_Awoken) { mb.m_Awoken = true; Send(mb, "Awake"); }
                if (mb.enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) { mb.m_OnEnableCalled = true; Send(mb, "OnEnable"); }
            }
            else
            {
                if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Send(mb, "OnDisable"); }
                StopCoroutines(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(mb, true);
            else if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Send(mb, "OnDisable"); }
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            return s_Methods[(type, name)] = m;
        }

        /// <summary>Calls a message method as Unity does; an exception is printed and the loop goes on.</summary>
        public static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Action[] posted = s_NextFrame.ToArray();
            s_NextFrame.Clear();
            foreach (Action a in posted) a();
            // Coroutines started during this frame's calls wait for the next frame.
            Coroutine[] running = s_Coroutines.ToArray();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Live(mb) && !mb.m_Started) { mb.m_Started = true; Send(mb, "Start"); }
            // FixedUpdate runs exactly once per frame here, between the Start pass and Update,
            // whatever deltaTime is; Unity runs it zero or more times per frame on its fixed
            // timestep.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Live(mb) && mb.m_Started) Send(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Live(mb) && mb.m_Started) Send(mb, "Update");
            foreach (Coroutine co in running)
                if (!co.m_Done && Ready(co, deltaTime)) Step(co);
            s_Coroutines.RemoveAll(c => c.m_Done);
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Runs an action at the start of the next frame (what a device answers comes then).</summary>
        public static void NextFrame(Action action) => s_NextFrame.Add(action);

        static bool Live(MonoBehaviour mb) => !mb.m_Destroyed && mb.enabled && mb.m_Awoken && mb.gameObject.activeInHierarchy;

        /// <summary>Sends OnApplicationFocus, OnApplicationPause or OnApplicationQuit to every live behaviour.</summary>
        public static void ApplicationMessage(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Send(mb, name, args);
        }

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)owner) co.m_Done = true;
        }

        static bool Ready(Coroutine co, float dt)
        {
            if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; return false; }
            switch (co.m_Wait)
            {
                case WaitForSeconds w: return (w.m_Seconds -= dt) <= 0f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.m_Done;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            while (co.m_Stack.Count > 0 && !co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (!more) { co.m_Stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = current is WaitForSeconds w ? new WaitForSeconds(w.m_Seconds) : current;
                return;
            }
            co.m_Done = true;
        }
        #endregion

        #region Destroy and scenes
        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));

        static void EndOfFrame()
        {
            foreach (var pair in s_Destroys.ToArray())
                if (pair.Value <= Time.time) { s_Destroys.Remove(pair); if (pair.Key) DestroyNow(pair.Key); }
            if (s_PendingAsync != null)
            {
                AsyncOperation op = s_PendingAsync;
                // The progress here is made up and never reflects real loading work, as it does in
                // Unity: it grows by 0.3 at each frame end and stops at 0.9. A load started during
                // one frame therefore goes 0.3, 0.6, 0.9 and is built at the end of the third
                // frame if allowSceneActivation is set, whatever the scene holds.
                op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
                if (op.m_Progress >= 0.9f && op.allowSceneActivation)
                {
                    s_PendingAsync = null;
                    LoadNow(s_PendingScene);
                    op.m_Progress = 1f;
                    op.m_Done = true;
                }
            }
            else if (s_PendingScene != null) LoadNow(s_PendingScene);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Wake(mb, false);
                foreach (Component c in go.m_Components.ToArray()) Finish(c);
                go.transform.parent?.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb, false);
                Finish(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        internal static void LoadScene(string name) { s_PendingScene = name; }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            s_PendingScene = name;
            return s_PendingAsync = new AsyncOperation();
        }

        /// <summary>Unloads the scene's objects (DontDestroyOnLoad ones stay) and builds the named scene.</summary>
        public static void LoadNow(string name)
        {
            s_PendingScene = null;
            foreach (GameObject root in Roots())
                if (!root.m_DontDestroy) DestroyNow(root);
            ActiveScene = name;
            // When no SceneBuilder is set, the old objects are still unloaded and ActiveScene
            // still takes the name, so the load ends in an empty scene rather than failing.
            SceneBuilder?.Invoke(name);
        }

        /// <summary>Destroys everything, DontDestroyOnLoad objects included (used between test runs).</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots()) DestroyNow(root);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Destroys.Clear(); s_NextFrame.Clear();
            s_PendingScene = null; s_PendingAsync = null;
            Time.Reset();
        }
        #endregion
    }
}
