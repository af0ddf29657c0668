// Stand-in for the engine: EngineHost is the host's handle on the engine stand-in, for the example
// and the tests only (the game's scripts never call it).
//
//   RegisterScene(index, build)  a scene as the build lists it: build() creates its objects.
//   LoadScene(index)             destroys the scene's objects (OnDisable, OnDestroy) and builds the
//                                new one with messages held back while build() sets the fields; then
//                                Awake/OnEnable for all in creation order. Start comes before their
//                                first Update. Application.LoadLevelAsync does the same at the end of a frame.
//   BuildAssets()                using (EngineHost.BuildAssets()) { ... }: objects made inside are
//                                prefab-like assets: no messages, in no scene, kept by scene loads;
//                                scripts Instantiate them into the scene.
//   Step(deltaTime)              one frame: input set for it, Start for new scripts, Update, contacts
//                                (OnTrigger*/OnCollision*), InvokeRepeating calls, coroutines,
//                                LateUpdate, end-of-frame coroutines, destroys, a requested scene load.
//   SetMouse(position, pressed), PressKey(key) (down for one frame), Acceleration, SetScreenSize:
//                                the input of the next frame (held until changed, but key presses).
//   Version, SystemLanguage, InternetReachability: what Application reports.
//   Pause(paused), Quit()        OnApplicationPause / OnApplicationQuit to the scene's scripts.
//   QuitRequested, OpenedUrls, CurrentScene, SceneObjects().
//   Reset(gameAssemblies)        a new play session: all objects gone, PlayerPrefs empty; time, input,
//                                screen size and Application's values back to defaults; the scene registry
//                                kept, and the static fields of every type of the given assemblies set
//                                to default with their type initializers run again. The engine's own
//                                types reset themselves; the rest of this assembly's UnityEngine*
//                                types are re-initialised the same way.
//   Restart(gameAssemblies)      as Reset, but the device keeps what was saved (PlayerPrefs, the persistent
//                                data folder) and the in-memory game server (MathRunServiceHost), another
//                                machine, keeps its statics: the game started again.
//   PlayedSounds, Audible(source) the one-shot clips that sounded; whether a source's mixer lets it be heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        static Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        static int s_CurrentScene = -1;

        // The engine's own types: reset explicitly, not by reflection.
        static readonly Type[] s_OwnTypes =
        {
            typeof(Object), typeof(Cloner), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(Lifecycle), typeof(Transform), typeof(RectTransform), typeof(YieldInstruction), typeof(WaitForSeconds),
            typeof(WaitForEndOfFrame), typeof(AsyncOperation), typeof(Coroutine), typeof(Time), typeof(Input), typeof(KeyCode),
            typeof(Screen), typeof(Camera), typeof(PlayerPrefs), typeof(TextAsset), typeof(Resources), typeof(Application),
            typeof(Debug), typeof(Collider), typeof(Collision), typeof(RaycastHit), typeof(Physics), typeof(EngineHost),
        };

        public static void RegisterScene(int index, Action build)
        {
            s_Scenes[index] = build;
        }

        public static int CurrentScene
        {
            get { return s_CurrentScene; }
        }

        public static void LoadScene(int index)
        {
            Action build;
            if (!s_Scenes.TryGetValue(index, out build))
                throw new ArgumentException("No scene registered under index " + index);
            foreach (GameObject go in SceneObjects())
                if (go.m_Transform.m_Parent == null)
                    Object.DestroyNow(go);
            Object.s_ToDestroy.Clear();
            Physics.s_Contacts.Clear();
            s_CurrentScene = index;
            Lifecycle.s_Hold++;
            try
            {
                build();
            }
            finally
            {
                Lifecycle.s_Hold--;
            }
            foreach (GameObject go in SceneObjects())
                Lifecycle.SyncObject(go);
        }

        sealed class AssetScope : IDisposable
        {
            bool m_Disposed;

            public void Dispose()
            {
                if (!m_Disposed)
                    Lifecycle.s_AssetScope--;
                m_Disposed = true;
            }
        }

        public static IDisposable BuildAssets()
        {
            Lifecycle.s_AssetScope++;
            return new AssetScope();
        }

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            Lifecycle.RunStarts();
            Lifecycle.RunUpdate("Update");
            Physics.StepContacts();
            Lifecycle.RunInvokes();
            Coroutine.Run(false);
            Lifecycle.RunUpdate("LateUpdate");
            Lifecycle.s_InEndOfFrame = true;
            try
            {
                Coroutine.Run(true);
            }
            finally
            {
                Lifecycle.s_InEndOfFrame = false;
            }
            Object.DestroyPending();
            if (Application.s_PendingLevel >= 0)
            {
                int level = Application.s_PendingLevel;
                AsyncOperation operation = Application.s_PendingOperation;
                Application.s_PendingLevel = -1;
                LoadScene(level);
                operation.isDone = true;
            }
        }

        /// <summary>Next frame's pointer: position in pixels (bottom left is 0, 0) and whether it is down.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.s_NextMousePosition = position;
            Input.s_NextButton = pressed;
        }

        /// <summary>The key is held during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_NextKeys.Add(key);
        }

        public static Vector3 Acceleration
        {
            get { return Input.s_Acceleration; }
            set { Input.s_Acceleration = value; }
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
        }

        public static string Version
        {
            get { return Application.s_Version; }
            set { Application.s_Version = value; }
        }

        public static SystemLanguage SystemLanguage
        {
            get { return Application.s_SystemLanguage; }
            set { Application.s_SystemLanguage = value; }
        }

        public static NetworkReachability InternetReachability
        {
            get { return Application.s_InternetReachability; }
            set { Application.s_InternetReachability = value; }
        }

        public static void Pause(bool paused)
        {
            Lifecycle.Broadcast("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            Application.Quit();
        }

        public static bool QuitRequested
        {
            get { return Application.s_QuitRequested; }
        }

        public static IList<string> OpenedUrls
        {
            get { return Application.s_OpenedUrls; }
        }

        public static IList<string> PlayedSounds
        {
            get { return AudioSource.s_OneShots; }
        }

        public static bool Audible(AudioSource source)
        {
            return source.Audible;
        }

        /// <summary>Every object of the scene, active or not, in creation order (no assets).</summary>
        public static GameObject[] SceneObjects()
        {
            return Object.s_All.OfType<GameObject>().Where(go => !go.m_IsAsset).ToArray();
        }

        public static void Reset(params Assembly[] gameAssemblies)
        {
            Reset(false, gameAssemblies);
        }

        public static void Restart(params Assembly[] gameAssemblies)
        {
            Reset(true, gameAssemblies);
        }

        static void Reset(bool keepSaved, Assembly[] gameAssemblies)
        {
            foreach (Object o in Object.s_All)
                o.m_Destroyed = true;
            Object.s_All.Clear();
            Object.s_ToDestroy.Clear();
            Lifecycle.Reset();
            Coroutine.s_Running.Clear();
            Physics.s_Contacts.Clear();
            if (!keepSaved)
                PlayerPrefs.s_Values.Clear();
            Resources.s_Loaded.Clear();
            Time.Reset();
            Input.Reset();
            SetScreenSize(720, 1280);
            Application.Reset(keepSaved);
            s_CurrentScene = -1;

            Assembly engine = typeof(Object).Assembly;
            foreach (Type t in engine.GetTypes())
            {
                Type outer = t;
                while (outer.DeclaringType != null)
                    outer = outer.DeclaringType;
                if (IsEngineType(t) && Array.IndexOf(s_OwnTypes, outer) < 0)
                    ResetStatics(t);
            }
            foreach (Assembly assembly in gameAssemblies)
                foreach (Type t in assembly.GetTypes())
                    if (!(assembly == engine && IsEngineType(t)) && !(keepSaved && t == typeof(MathRunServerReference.MathRunServiceHost)))
                        ResetStatics(t);
        }

        static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        static void ResetStatics(Type t)
        {
            if (t.ContainsGenericParameters || t.IsInterface || t.IsEnum || t.Name.StartsWith("<") || t.IsDefined(typeof(CompilerGeneratedAttribute), false))
                return;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null)
                return;
            // Reflection does not run a type initializer twice; a call from IL does.
            DynamicMethod rerun = new DynamicMethod("Reinitialize", null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            try
            {
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
            catch (Exception e)
            {
                Lifecycle.LogException(e);
            }
        }
    }
}
