// Stand-in for the Unity engine (UnityEngine): the object model. Objects, game objects and their
// components; destroyed objects compare equal to null. Messages are sent by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int sNextId = 1;
        readonly int mId = sNextId++;
        internal bool mDestroyed;
        string mName = "";

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            // When this object is destroyed and the other value is not an Object, the cast gives
            // null and both sides count as null, so this stub returns true; Unity's Equals returns
            // false whenever the other value is not an Object.
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return mId;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // Destruction happens at the end of the frame (at once outside a frame).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                Host.Schedule(Time.time + t, () => Destroy(obj));
                return;
            }
            Host.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            mDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.mKeepOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            // Only a game object or a component can be copied here, since anything else fails
            // these casts; Unity's Instantiate also copies other objects, such as a material or a
            // ScriptableObject.
            Transform from = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
            return Instantiate(original, from.position, from.rotation);
        }

        // Copies the game object of the original, or the original game object, with its children and
        // the fields of their components: the public and [SerializeField] ones of the game's scripts,
        // the public ones of the engine's. References into the original hierarchy point into the
        // copy. The copy wakes once it is complete; the copy of the original is returned.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject from = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject root = CopyHierarchy(from, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            root.name = from.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            root.SetActive(from.activeSelf);
            return copies[original];
        }

        // Built inactive, so nothing wakes before its fields are set.
        static GameObject CopyHierarchy(GameObject from, Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(from.name) { layer = from.layer, tag = from.tag };
            go.mActiveSelf = false;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = from.transform.localPosition;
            go.transform.localRotation = from.transform.localRotation;
            go.transform.localScale = from.transform.localScale;
            copies[from] = go;
            copies[from.transform] = go.transform;
            foreach (Component c in from.mComponents.Where(c => !(c is Transform) && !c.mDestroyed).ToArray())
            {
                Component copy = go.AddComponentAlone(c.GetType());
                if (c is Behaviour)
                {
                    ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                }
                copies[c] = copy;
            }
            foreach (Transform child in from.transform.mChildren.ToArray())
            {
                CopyHierarchy(child.gameObject, go.transform, copies).mActiveSelf = child.gameObject.mActiveSelf;
            }
            return go;
        }

        static readonly object kNotCopied = new object();

        // The fields the engine keeps for a type and its bases up to the engine's own component types.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Engine types keep only their public fields here, so state an engine type
                    // holds in a non-public field is not copied; Unity's Instantiate copies all of
                    // an engine component's serialized state.
                    bool kept = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : !engine && f.IsDefined(typeof(SerializeField), false);
                    if (kept && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = CopyValue(f.GetValue(from), copies);
                if (value != kNotCopied)
                {
                    f.SetValue(to, value);
                }
            }
        }

        // Values, strings and references outside the copy as they are; arrays, lists and
        // [Serializable] classes copied in depth; other classes are left as the copy made them.
        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Type type = value == null ? null : value.GetType();
            if (value == null || value is string || type.IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                Object copy;
                return copies.TryGetValue((Object)value, out copy) ? copy : value;
            }
            if (value is Array)
            {
                var from = (Array)value;
                Array to = Array.CreateInstance(type.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; ++i)
                {
                    to.SetValue(CopyValue(from.GetValue(i), copies), i);
                }
                return to;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var to = (IList)System.Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    to.Add(CopyValue(item, copies));
                }
                return to;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object to = System.Activator.CreateInstance(type, true);
                CopyFields(value, to, copies);
                return to;
            }
            return kNotCopied;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        // Active objects only, as the engine finds them, in an array of the asked type.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Host.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.mComponents.Where(c => type.IsInstanceOfType(c)));
            }
            var typed = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
            found.CopyTo(typed);
            return typed;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mKeepOnLoad;
        Transform mTransform;

        /// <summary>
        /// Any number is kept in this stub; Unity only accepts layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be set as a tag in this stub; Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Host.Register(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || !mActiveSelf)
                {
                    return false;
                }
                Transform parent = mTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        // Unity 4's `active` property.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (value == mActiveSelf)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            mActiveSelf = value;
            if (activeInHierarchy != wasActive)
            {
                Host.ActivationChanged(this, !wasActive);
            }
        }

        public bool CompareTag(string other)
        {
            // A tag that is not defined simply compares false in this stub; Unity logs an error
            // for it.
            return tag == other;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Components the type requires are added first, as the engine does.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.requiredType) == null)
                {
                    AddComponent(required.requiredType);
                }
            }
            return AddComponentAlone(type);
        }

        internal Component AddComponentAlone(Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            Host.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return mComponents.FirstOrDefault(c => !c.mDestroyed && type.IsInstanceOfType(c));
        }

        public Component GetComponent(string type)
        {
            return mComponents.FirstOrDefault(c => !c.mDestroyed && c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return mComponents.Where(c => !c.mDestroyed && type.IsInstanceOfType(c)).ToArray();
        }

        // Self first, then children depth first.
        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                foreach (GameObject go in child.gameObject.SelfAndDescendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentsInChildren(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        // An array of the asked type (a Component[] for an interface type).
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            Component[] found = SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();
            if (!typeof(Component).IsAssignableFrom(type))
            {
                return found;
            }
            var typed = (Component[])Array.CreateInstance(type, found.Length);
            found.CopyTo(typed, 0);
            return typed;
        }

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too in this stub; Unity's GetComponentInParent skips
            // components on inactive game objects by default.
            for (Transform t = mTransform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Host.SendMessage(new[] { this }, methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Host.SendMessage(SelfAndDescendants(false), methodName, parameter, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        // The first active object with the tag.
        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Host.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                GameObject root = Host.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                Transform found = root == null ? null : root.transform.Find(parts[1]);
                return found == null ? null : found.gameObject;
            }
            return Host.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        internal override void DestroyNow()
        {
            Host.DestroyGameObject(this);
        }
    }

    public partial class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        // Unity 4's shortcuts to the components beside this one.
        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        // The legacy particle emitter beside this component.
        public ParticleEmitter particleEmitter
        {
            get { return GetComponent<ParticleEmitter>(); }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public bool CompareTag(string other)
        {
            return mGameObject.CompareTag(other);
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return mGameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            mGameObject.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            mGameObject.SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            mGameObject.BroadcastMessage(methodName, parameter, options);
        }

        internal override void DestroyNow()
        {
            // Destroying a Transform here destroys its whole game object; Unity refuses to destroy
            // a Transform and logs an error instead.
            if (this is Transform)
            {
                mGameObject.DestroyNow();
                return;
            }
            Host.DestroyComponent(this);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (value == mEnabled)
                {
                    return;
                }
                mEnabled = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && !mDestroyed && mGameObject.activeInHierarchy; }
        }
    }

    // An asset holding data that is not attached to a game object.
    public class ScriptableObject : Object
    {
    }
}
