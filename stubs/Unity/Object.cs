// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool m_Destroyed;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, false, default(Vector3), default(Quaternion));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, true, position, rotation);

        /// <summary>Destroyed at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

        /// <summary>The first one on an active object, in creation order.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                Component c = go.GetComponent(type);
                if ((object)c != null) return c;
            }
            return null;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        // Unity's overloaded ==: a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && m_Destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        /// <summary>
        /// Every object here carries a RectTransform, unlike Unity, where only objects made for UI
        /// have one and the rest have a plain Transform.
        /// </summary>
        readonly RectTransform rectTransform = new RectTransform();

        public GameObject() : this("New Game Object") { }

        /// <summary>A new root object of the active scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            rectTransform.m_GameObject = this;
            components.Add(rectTransform);
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// Any string is taken as a tag in this stub, unlike Unity, whose tag setter throws for a
        /// tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => rectTransform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        /// <summary>
        /// A destroyed object reads as inactive here, unlike Unity, which throws a
        /// MissingReferenceException when a destroyed object's properties are read.
        /// </summary>
        public bool activeInHierarchy => !m_Destroyed && activeSelfField && ((object)rectTransform.parentT == null || rectTransform.parentT.m_GameObject.activeInHierarchy);

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>Depth first, this object first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
            {
                if (c is T t) found.Add(t);
            }
            foreach (Transform child in rectTransform.children) child.m_GameObject.Collect(found, includeInactive);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        /// <summary>An active object by name, or by path "a/b" (a leading "/" means a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parentT;
                    match = (object)t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || (object)t.parentT == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;

        internal override string GetName() => (object)m_GameObject != null ? m_GameObject.name : base.GetName();

        internal override void SetName(string value)
        {
            if ((object)m_GameObject != null) m_GameObject.name = value; else base.SetName(value);
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
    }

    /// <summary>Scripts. Messages (Awake, Start, Update, ...) are found by name on any visibility.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnabled, m_Started;

        /// <summary>Runs up to the first yield at once; the rest runs in the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
            Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
