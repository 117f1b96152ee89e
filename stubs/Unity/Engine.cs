// Stand-in for Unity's player loop (UnityEngine): the frame loop, its "main thread" task scheduler and the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Hooks for the host and tests; not Unity API. FrameBody gives the frame order.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame advances the simulated clock by exactly this step. Unity's frame time varies
        /// from frame to frame.
        /// </summary>
        public const float FrameSeconds = 0.1f;
        public static Action<string> SceneBuilder;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitCalled;
        public static List<string> OpenedUrls = new List<string>();

        static readonly LoopScheduler loop = new LoopScheduler();
        internal static TaskScheduler MainThread => loop;

        const double Eps = 1e-4;
        internal static double Now;              // simulated seconds
        internal static int FrameCount;
        internal static int HoldBack;            // > 0 while a scene is built: Awake/OnEnable wait
        internal static string ActiveScene = "";
        internal static string PendingScene;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Name;
            public double Due, Repeat;           // Repeat < 0: once
        }

        // ---- host API ----

        /// <summary>Runs a as a Task on the loop now; its exception is logged, not thrown.</summary>
        public static void Run(Action a)
        {
            var t = new Task(a);
            loop.RunNow(t);
            if (t.IsFaulted) LogException(t.Exception.InnerException);
        }

        public static void Post(Action a) => new Task(() => Guard(a)).Start(loop);
        public static void Frame() => OnLoop(FrameBody);
        public static void LoadSceneNow(string name) => OnLoop(() => LoadNow(name));

        public static void Wait(float seconds)
        {
            double end = Now + seconds - Eps;
            while (Now < end) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.components) c.m_Destroyed = true;
            }
            Objects.Clear();
            Behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loop.Clear();
            Now = 0;
            FrameCount = HoldBack = 0;
            Time.timeScale = 1f;
            ActiveScene = "";
            PendingScene = null;
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Random.Reseed();
            QuitCalled = false;
            OpenedUrls.Clear();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            EventSystem.current.SetSelectedGameObject(null);
            AndroidJavaObject.InstalledPackages.Clear();
            AndroidJavaObject.StartedActivities.Clear();
        }

        /// <summary>The scene's root objects (active or not), in creation order.</summary>
        public static GameObject[] Roots() => Objects.FindAll(go => (object)go.transform.parentT == null).ToArray();

        public static void KeyUp(KeyCode k) => Input.keysUp.Add(k);
        public static void MouseUp() => Input.mouseUp = true;
        public static void SetLocation(float lat, float lng) => Input.location.lastData = new LocationInfo(lat, lng);
        public static void SetHeading(float degrees) => Input.compass.trueHeading = Input.compass.magneticHeading = degrees;

        /// <summary>Calls the named method on each enabled script of an active object, as the engine does for OnMouseUp.</summary>
        public static void Send(GameObject go, string message, object arg = null)
        {
            OnLoop(() =>
            {
                if (go == null || !go.activeInHierarchy) return;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_Destroyed) Call(mb, message, arg);
                }
            });
        }

        /// <summary>OnApplicationFocus(hasFocus) / OnApplicationQuit (on Application.Quit) to every running script.</summary>
        public static void Focus(bool hasFocus) => OnLoop(() => Broadcast("OnApplicationFocus", hasFocus));
        public static void Quit() => OnLoop(() => Broadcast("OnApplicationQuit", null));

        // ---- the frame ----

        static void FrameBody()
        {
            FrameCount++;
            Now = Math.Round(FrameCount * (double)FrameSeconds, 6);
            loop.RunQueued();
            if (PendingScene != null) LoadNow(PendingScene);
            for (int i = 0; i < Behaviours.Count; i++)          // grows while Starts add objects
            {
                MonoBehaviour b = Behaviours[i];
                if (b.m_Started || !b.m_Awoken || !Live(b)) continue;
                b.m_Started = true;
                Call(b, "Start", null);
            }
            int n = Behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                // FixedUpdate runs exactly once per frame here, right after the Start pass. Unity
                // runs it on its own fixed timestep, zero or more times per frame.
                if (Behaviours[i].m_Started && Live(Behaviours[i])) Call(Behaviours[i], "FixedUpdate", null);
            }
            for (int i = 0; i < n; i++)
            {
                // This stub never calls LateUpdate. Unity calls LateUpdate on enabled scripts each
                // frame, after Update and the coroutines.
                if (Behaviours[i].m_Started && Live(Behaviours[i])) Call(Behaviours[i], "Update", null);
            }
            RunInvokes();
            RunCoroutines();
            RunDestroys();
            Input.ClearFrame();
            if (PendingScene != null) LoadNow(PendingScene);
        }

        static bool Live(MonoBehaviour b) => !b.m_Destroyed && b.m_Enabled && (object)b.m_GameObject != null && b.m_GameObject.activeInHierarchy;

        static void OnLoop(Action a)
        {
            if (TaskScheduler.Current == loop) a(); else Run(a);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e) => Debug.Log(e.GetType().Name + ": " + e.Message);

        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (Live(b)) Call(b, message, arg);
            }
        }

        // ---- messages by name ----

        internal static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            if (methods.TryGetValue((type, name, maxParams), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = Array.Find(t.GetMethods(flags), m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams);
            }
            return methods[(type, name, maxParams)] = found;
        }

        /// <summary>Calls a script message; its exception is logged and the loop goes on.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator routine) StartCoroutine(mb, routine);   // IEnumerator Start() and the like
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        // ---- activation ----

        static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is MonoBehaviour mb && HoldBack == 0 && go.activeInHierarchy) Activate(mb);
            return c;
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnabled = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnabled) return;
            mb.m_OnEnabled = false;
            Call(mb, "OnDisable", null);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && go.activeInHierarchy) Activate(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.m_GameObject.activeSelfField) ActivateTree(child.m_GameObject);
            }
        }

        /// <summary>OnDisable below go; its coroutines stop, as in Unity.</summary>
        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb);
                Disable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.m_GameObject.activeSelfField) DeactivateTree(child.m_GameObject);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfField == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfField = value;
            Changed(go, was);
        }

        /// <summary>After activeSelf or the parent changed: Awake/OnEnable or OnDisable for what changed.</summary>
        internal static void Changed(GameObject go, bool wasActive)
        {
            if (HoldBack > 0) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) ActivateTree(go);
            else if (wasActive && !now) DeactivateTree(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (HoldBack > 0 || mb.m_Destroyed || (object)mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(mb); else Disable(mb);
        }

        // ---- scenes ----

        static void LoadNow(string name)
        {
            PendingScene = null;
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.m_Destroyed && (object)go.transform.parentT == null) DestroyNow(go);
            }
            ActiveScene = name;
            HoldBack++;
            try { SceneBuilder?.Invoke(name); }
            catch (Exception e) { LogException(e); }
            finally { HoldBack--; }
            for (int i = 0; i < Behaviours.Count; i++)
            {
                if (!Behaviours[i].m_Destroyed && Behaviours[i].m_GameObject.activeInHierarchy) Activate(Behaviours[i]);
            }
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original is Sprite) return (T)(Object)new Sprite { name = original.name + "(Clone)" };
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)source == null || source.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject/Component.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            copy.transform.position = place ? position : source.transform.position;
            copy.transform.rotation = place ? rotation : source.transform.rotation;
            if (HoldBack == 0 && copy.activeInHierarchy) ActivateTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, activeSelfField = src.activeSelfField };
            RectTransform st = (RectTransform)src.transform, dt = (RectTransform)dst.transform;
            map[src] = dst;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta;
            if ((object)parent != null)
            {
                dt.parentT = parent;
                parent.children.Add(dt);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                map[c] = n;
                Attach(dst, n);
            }
            foreach (Transform child in st.children) CopyTree(child.m_GameObject, dt, map);
            return dst;
        }

        /// <summary>All fields of the script's own classes (and the enabled flag) are copied.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Every instance field declared below MonoBehaviour is copied, including private and
            // non-serialized ones, and dictionaries or other nested objects end up shared with the
            // original. Unity's Instantiate copies only serialized fields and leaves the rest as
            // the script's constructor and field initializers set them; here the copy was built
            // without running either.
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags)) f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        /// <summary>References into the copied hierarchy point to the copies; arrays and lists are copied.</summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object r) ? r : o;
            if (value is Events.UnityEvent e) return e.Copy();
            if (value is Array a && a.Rank == 1)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj != null) destroys.Add(new KeyValuePair<Object, double>(obj, Now + delay));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= Now + Eps);
            destroys.RemoveAll(d => d.Value <= Now + Eps);
            foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
        }

        static void DestroyNow(Object obj)
        {
            // Destroying a Transform is ignored silently here. Unity also refuses it, but it logs
            // an error.
            if (obj.m_Destroyed || obj is Transform) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                go.transform.parentT?.children.Remove(go.transform);
                Kill(go);
                return;
            }
            if (obj is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                Disable(mb);
                if (mb.m_Awoken) Call(mb, "OnDestroy", null);
                Behaviours.Remove(mb);
            }
            obj.m_Destroyed = true;
            if (obj is Component c) c.m_GameObject.components.Remove(c);
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.m_GameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_Awoken) Call(mb, "OnDestroy", null);
                    Behaviours.Remove(mb);
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            Objects.Remove(go);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat) => invokes.Add(new InvokeEntry { Target = mb, Name = name, Due = Now + delay, Repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(e => ReferenceEquals(e.Target, mb) && e.Name == name);

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || e.Due > Now + Eps) continue;     // cancelled meanwhile, or not due
                if (e.Target.m_Destroyed || e.Repeat < 0) invokes.Remove(e); else e.Due += e.Repeat;
                if (e.Target.m_Destroyed) continue;
                MethodInfo m = FindMethod(e.Target.GetType(), e.Name, 0);
                if (m == null)
                {
                    Debug.Log("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Name + " couldn't be called.");
                    continue;
                }
                try { m.Invoke(e.Target, null); }
                catch (TargetInvocationException x) { LogException(x.InnerException); }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if ((object)mb.m_GameObject != null && !mb.m_GameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = mb, Routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.Routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e);
                Finish(c);
                return;
            }
            c.WaitFrame = FrameCount;
            c.Wait = c.Routine.Current;
            if (c.Wait is WaitForSeconds w) c.Until = Now + w.seconds;
            else if (c.Wait is IEnumerator inner) c.Wait = StartCoroutine(c.Owner, inner);
        }

        static void Finish(Coroutine c)
        {
            c.Done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (FrameCount <= c.WaitFrame) return false;
            // The wait is measured on the unscaled simulated clock. Unity's WaitForSeconds counts
            // scaled time, so a timeScale of 0 would stall it there.
            if (c.Wait is WaitForSeconds) return Now >= c.Until - Eps;
            if (c.Wait is Coroutine inner) return inner.Done;
            // WWW and AsyncOperation resume one frame later, whether or not they are finished.
            // Unity holds the coroutine until the operation is done.
            return true;                        // null, WWW, AsyncOperation, anything else: next frame
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Done) continue;
                if (c.Owner.m_Destroyed) Finish(c);
                else if (Ready(c)) Step(c);
            }
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.FindAll(x => ReferenceEquals(x.Owner, mb))) Finish(c);
        }

        /// <summary>The "main thread": queued tasks run first in the next frame; Run executes one at once.</summary>
        sealed class LoopScheduler : TaskScheduler
        {
            readonly List<Task> queue = new List<Task>();
            Task inline;

            internal void RunNow(Task t)
            {
                inline = t;
                t.Start(this);
            }

            internal void RunQueued()
            {
                List<Task> batch;
                lock (queue)
                {
                    batch = new List<Task>(queue);
                    queue.Clear();
                }
                foreach (Task t in batch) TryExecuteTask(t);
            }

            internal void Clear()
            {
                lock (queue) queue.Clear();
            }

            protected override void QueueTask(Task task)
            {
                if (task == inline)
                {
                    inline = null;
                    TryExecuteTask(task);
                    return;
                }
                lock (queue) queue.Add(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue) return queue.ToArray();
            }
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.Now;
        /// <summary>
        /// This is always the fixed frame step, not the time since the last frame as in Unity.
        /// </summary>
        public static float deltaTime => Engine.FrameSeconds;
        /// <summary>
        /// Nothing here reads timeScale, so time, deltaTime and WaitForSeconds all ignore it. In
        /// Unity it scales all three.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>What StartCoroutine returns; yielding it waits until that coroutine ends.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal object Wait;
        internal int WaitFrame;
        internal double Until;
        internal bool Done;
    }

    /// <summary>
    /// This class is empty: it has no isDone, progress or completed event as Unity's does, so a
    /// coroutine that yields one resumes on the next frame.
    /// </summary>
    public class AsyncOperation { }
}
