// Stand-in for the Unity engine (UnityEngine): Host is the host's part, what the engine's player
// does and the real engine does not offer as a call. It runs frames (Awake, OnEnable, Start,
// FixedUpdate, Update, coroutines, invokes, LateUpdate, OnGUI, end of frame, destruction), clears
// the scene, registers scene builders and resources, and sets input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<Object> sDestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Action>> sScheduled = new List<KeyValuePair<float, Action>>();
        static readonly List<Invocation> sInvokes = new List<Invocation>();
        static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        static readonly List<string> sSceneOrder = new List<string>();
        static readonly Dictionary<string, Object> sResources = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static bool sInFrame;
        static readonly Queue<Action> sPendingLoads = new Queue<Action>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        // ---- the host's calls

        // Registers a scene: Application.LoadLevel(name) runs the builder after clearing the scene.
        public static void RegisterScene(string name, Action builder)
        {
            if (!sScenes.ContainsKey(name))
            {
                sSceneOrder.Add(name);
            }
            sScenes[name] = builder;
        }

        // What Resources.Load returns for the path.
        public static void RegisterResource(string path, Object asset)
        {
            sResources[path] = asset;
        }

        // Runs one frame of the given length in real seconds (scaled by Time.timeScale for game time).
        public static void RunFrame(float deltaSeconds = 1f / 60f)
        {
            sInFrame = true;
            Time.BeginFrame(deltaSeconds);

            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.mStarted && mb.mLive)
                {
                    mb.mStarted = true;
                    object started = Call(mb, "Start");
                    if (started is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }

            while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.BeginFixedStep();
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                ResumeCoroutines(c => c.mWait is WaitForFixedUpdate);
                Time.EndFixedStep();
            }

            Broadcast("Update");
            ResumeCoroutines(c => c.mSteppedFrame != Time.frameCount && !(c.mWait is WaitForFixedUpdate) && !(c.mWait is WaitForEndOfFrame)
                && (!(c.mWait is WaitForSeconds) || Time.time >= c.mWaitUntil)
                && (!(c.mWait is Coroutine) || ((Coroutine)c.mWait).mDone));
            RunInvokes();
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            ResumeCoroutines(c => c.mWait is WaitForEndOfFrame);

            // Queued objects are destroyed only after the end-of-frame coroutines have run, so
            // those coroutines still see them; in Unity, destruction happens before rendering,
            // which is ahead of end-of-frame coroutines.
            foreach (Object obj in sDestroyQueue.ToArray())
            {
                Object.DestroyImmediate(obj);
            }
            sDestroyQueue.Clear();
            sInFrame = false;

            while (sPendingLoads.Count > 0)
            {
                sPendingLoads.Dequeue()();
            }
        }

        // Input the device would give: the accelerometer's reading.
        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.acceleration = acceleration;
        }

        // The fingers on the screen this frame, each with its phase (Began, Moved, Stationary, Ended...).
        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = touches;
        }

        // Holds a key down, or lets it go.
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && Input.sKeys.Add(key)) Input.sDownFrames[key] = Time.frameCount + 1;
            if (!held) Input.sKeys.Remove(key);
        }

        public static void RunFrames(int count, float deltaSeconds = 1f / 60f)
        {
            for (int i = 0; i < count; ++i)
            {
                RunFrame(deltaSeconds);
            }
        }

        // Destroys every object, kept ones too, and resets time, scenes and resources: a fresh start.
        public static void Clear()
        {
            foreach (GameObject go in sObjects.Where(g => g.transform.parent == null).ToArray())
            {
                Object.DestroyImmediate(go);
            }
            sObjects.Clear();
            sCoroutines.Clear();
            sDestroyQueue.Clear();
            sScheduled.Clear();
            sInvokes.Clear();
            sScenes.Clear();
            sSceneOrder.Clear();
            sResources.Clear();
            sPendingLoads.Clear();
            Time.Reset();
            Physics.Reset();
            Application.Reset();
            Input.touches = new Touch[0];
            Input.sKeys.Clear();
            Handheld.vibrations = 0;
            Input.sDownFrames.Clear();
            Input.acceleration = Vector3.zero;
        }

        // ---- engine internals

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return sObjects.Where(g => !g.mDestroyed).ToArray();
        }

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return AllGameObjects().SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).ToArray();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.mLive && mb.mStarted && !mb.mDestroyed)
                {
                    Call(mb, message);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (!sMethods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                }
                sMethods[key] = found;
            }
            return found;
        }

        // Calls a message by name if the behaviour has it; a parameter gets the value or its default.
        static object Call(MonoBehaviour mb, string name, object value = null, bool hasValue = false)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method == null)
            {
                return null;
            }
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { hasValue ? value : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendMessage(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToArray())
            {
                foreach (MonoBehaviour mb in go.mComponents.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.mDestroyed && FindMethod(mb.GetType(), name) != null)
                    {
                        received = true;
                        Call(mb, name, value, value != null);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (!mb.mAwoken)
            {
                mb.mAwoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.mLive && !mb.mDestroyed && mb.gameObject.activeInHierarchy)
            {
                mb.mLive = true;
                Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.mLive)
            {
                mb.mLive = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.activeInHierarchy)
            {
                Awaken(mb);
            }
        }

        // Sends Awake and OnEnable, or OnDisable, through the part of the hierarchy whose state changed.
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (MonoBehaviour mb in go.mComponents.OfType<MonoBehaviour>().ToArray())
            {
                if (nowActive)
                {
                    Awaken(mb);
                }
                else
                {
                    Disable(mb);
                    StopCoroutines(co => co.mOwner == mb);
                }
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                if (child.gameObject.mActiveSelf)
                {
                    ActivationChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                Awaken(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            // Outside RunFrame the object is destroyed at once, whereas Unity's Destroy always
            // waits until after the current Update loop.
            if (sInFrame)
            {
                if (!sDestroyQueue.Contains(obj))
                {
                    sDestroyQueue.Add(obj);
                }
            }
            else
            {
                Object.DestroyImmediate(obj);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                if (mb.mAwoken)
                {
                    Call(mb, "OnDestroy");
                }
                StopCoroutines(co => co.mOwner == mb);
                sInvokes.RemoveAll(i => i.owner == mb);
            }
            c.mDestroyed = true;
            c.gameObject.mComponents.Remove(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.mDestroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                }
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.mChildren.Remove(go.transform);
            }
            go.transform.mDestroyed = true;
            go.mDestroyed = true;
            sObjects.Remove(go);
        }

        // ---- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { mOwner = owner, mRoutine = routine, mMethodName = methodName };
            co.mStack.Push(routine);
            co.Step();
            if (!co.mDone)
            {
                sCoroutines.Add(co);
            }
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in sCoroutines.Where(c => which(c)).ToArray())
            {
                co.mDone = true;
                sCoroutines.Remove(co);
            }
        }

        static void ResumeCoroutines(Predicate<Coroutine> ready)
        {
            foreach (Coroutine co in sCoroutines.ToArray())
            {
                if (!co.mDone && !co.mOwner.mDestroyed && ready(co))
                {
                    co.Step();
                }
                if (co.mDone)
                {
                    sCoroutines.Remove(co);
                }
            }
        }

        internal static void Schedule(float time, Action action)
        {
            sScheduled.Add(new KeyValuePair<float, Action>(time, action));
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            sInvokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in sInvokes.Where(i => i.time <= Time.time).ToArray())
            {
                sInvokes.Remove(inv);
                if (!inv.owner.mDestroyed)
                {
                    Call(inv.owner, inv.method);
                }
            }
            foreach (var due in sScheduled.Where(s => s.Key <= Time.time).ToArray())
            {
                sScheduled.Remove(due);
                due.Value();
            }
        }

        // ---- scenes and resources

        internal static void LoadLevel(string name, bool additive = false, AsyncOperation op = null)
        {
            if (sInFrame)
            {
                sPendingLoads.Enqueue(() => LoadLevel(name, additive, op));
                return;
            }
            Action builder;
            if (!sScenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in AllGameObjects().Where(g => !additive && g.transform.parent == null && !g.mKeepOnLoad))
            {
                Object.DestroyImmediate(go);
            }
            Application.loadedLevelName = name;
            Application.loadedLevel = sSceneOrder.IndexOf(name);
            Time.LevelLoaded();
            builder();
            if (op != null) op.isDone = true;
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.mLive)
                {
                    Call(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
                }
            }
        }

        internal static Object LoadResource(string path, Type type)
        {
            Object asset;
            if (sResources.TryGetValue(path, out asset) && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            return null;
        }
    }
}
