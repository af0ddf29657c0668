// Stand-in for the engine: components, behaviours and scripts, and the engine's messages (Awake,
// OnEnable, Start, Update, ... found by name on the most derived class that declares them, private
// ones too, as the engine calls them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.m_Transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal void DestroyComponent()
        {
            MonoBehaviour mb = this as MonoBehaviour;
            if ((object)mb != null)
            {
                mb.m_Destroying = true;
                Lifecycle.Disable(mb);
                if (mb.m_Awoken)
                    Lifecycle.Send(mb, "OnDestroy");
            }
            m_GameObject.m_Components.Remove(this);
            Release();
        }

        internal virtual void Release()
        {
            MarkDestroyed();
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Lifecycle.SyncBehaviour(this as MonoBehaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnabledSent;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_StartQueued;
        [NonSerialized] internal bool m_Destroying;

        /// <summary>Runs the routine to its first yield now; refused (null) on an inactive object, as the engine does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (m_Destroying || !m_GameObject.activeInHierarchy || m_GameObject.m_IsAsset)
            {
                Debug.Write(LogType.Error, "Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Coroutine.s_Running)
                if (co.m_Owner == this)
                    co.m_Done = true;
        }

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds (scaled time) until destroyed.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo method = null;
            for (Type t = GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method == null)
            {
                Debug.Write(LogType.Error, "Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Lifecycle.s_Invokes.Add(new Lifecycle.Invocation { owner = this, method = method, next = Time.time + time, rate = repeatRate });
        }

        internal override void Release()
        {
            StopAllCoroutines();
            Lifecycle.s_Behaviours.Remove(this);
            base.Release();
        }
    }

    /// <summary>The engine's side of the life cycle: message dispatch and the state each script is in.</summary>
    internal static class Lifecycle
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float next;
            public float rate;
        }

        // Above zero while a scene is being built or a copy made: messages wait.
        internal static int s_Hold;
        // Above zero inside EngineHost.BuildAssets(): new objects are assets.
        internal static int s_AssetScope;
        internal static bool s_InEndOfFrame;
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        internal static List<Invocation> s_Invokes = new List<Invocation>();
        static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string message, Type argType)
        {
            MethodInfo found;
            if (s_Methods.TryGetValue((type, message), out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != message || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[(type, message)] = found;
            return found;
        }

        /// <summary>Calls the message if the script has it; an exception is logged and the frame goes on.</summary>
        internal static object Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), message, arg == null ? null : arg.GetType());
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.Write(LogType.Exception, e.ToString());
        }

        /// <summary>Brings the object and everything below it in line with its active state.</summary>
        internal static void SyncTree(GameObject go)
        {
            if (s_Hold > 0 || go.m_IsAsset || go.m_Destroyed)
                return;
            SyncObject(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                SyncTree(child.m_GameObject);
        }

        internal static void SyncObject(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                SyncBehaviour(c as MonoBehaviour);
        }

        /// <summary>Awake once the object is active; OnEnable/OnDisable on each change of active-and-enabled.</summary>
        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            if ((object)mb == null || s_Hold > 0 || mb.m_Destroyed || mb.m_Destroying)
                return;
            GameObject go = mb.m_GameObject;
            if (go.m_IsAsset || go.m_Destroying)
                return;
            if (!mb.m_Awoken)
            {
                if (!go.activeInHierarchy)
                    return;
                mb.m_Awoken = true;
                Send(mb, "Awake");
                if (mb.m_Destroyed || mb.m_Destroying)
                    return;
            }
            bool active = go.activeInHierarchy;
            bool want = active && mb.enabled;
            if (want != mb.m_EnabledSent)
            {
                mb.m_EnabledSent = want;
                if (want && !mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_PendingStart.Add(mb);
                }
                Send(mb, want ? "OnEnable" : "OnDisable");
            }
            if (!active)
                mb.StopAllCoroutines();
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.m_EnabledSent)
            {
                mb.m_EnabledSent = false;
                Send(mb, "OnDisable");
            }
            mb.StopAllCoroutines();
        }

        /// <summary>Start, once, for every script enabled since; scripts these create are started too.</summary>
        internal static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                MonoBehaviour[] list = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledSent)
                        continue;
                    mb.m_Started = true;
                    IEnumerator routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null)
                        mb.StartCoroutine(routine);
                }
            }
        }

        /// <summary>Update or LateUpdate to every started script that is active and enabled.</summary>
        internal static void RunUpdate(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.m_EnabledSent && !mb.m_Destroyed)
                    Send(mb, message);
        }

        internal static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.owner.m_Destroyed)
                {
                    s_Invokes.Remove(inv);
                    continue;
                }
                if (Time.time < inv.next)
                    continue;
                inv.next += inv.rate;
                // A repeat rate of zero or less turns this into a single call that is then
                // dropped, unlike Unity, which refuses such a rate for InvokeRepeating.
                if (inv.rate <= 0f)
                    s_Invokes.Remove(inv);
                try
                {
                    inv.method.Invoke(inv.owner, null);
                }
                catch (TargetInvocationException e)
                {
                    LogException(e.InnerException);
                }
            }
        }

        /// <summary>The message to every script of the scene's active objects.</summary>
        internal static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
                    Send(mb, message, arg);
        }

        /// <summary>The message to every script of the object, enabled or not (collision messages).</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed)
                    Send((MonoBehaviour)c, message, arg);
        }

        internal static void Reset()
        {
            s_Hold = 0;
            s_AssetScope = 0;
            s_InEndOfFrame = false;
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Invokes.Clear();
        }
    }
}
