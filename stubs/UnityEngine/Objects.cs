// Stand-in of the engine's object model (UnityEngine, old API): objects, components, the transform
// hierarchy and script messages. It is not the engine; Host.cs runs the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum KeyCode { Escape }
    public enum TextureFormat { ARGB32 }

    public class ContextMenu : Attribute { public ContextMenu(string name) { } }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class Coroutine { }

    public class Object
    {
        public virtual string name { get; set; } = "";
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a || !b) ? (!a && !b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        internal Object CloneRaw() => (Object)MemberwiseClone();

        public static void Destroy(Object o) => Host.Destroy(o);

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keep = true;
        }

        public static Object Instantiate(Object original) => Host.Clone(original);

        public static Object[] FindObjectsOfType(Type type)
        {
            IEnumerable<Component> live = Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            IEnumerable<Object> all = live.Cast<Object>()
                .Concat(live.OfType<Renderer>().SelectMany(r => r.materials).Distinct());
            return all.Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep, prefab;
        /// <summary>
        /// Any string can be assigned as the tag in this stub, whereas Unity throws when the tag is
        /// not one defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Host.Attach(this, transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Host.Attach(this, c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault(c => c);
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component =>
            Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c).ToArray();

        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Subtree()));

        public void SetActive(bool value) => Host.ChangeActive(this, () => activeSelf = value);

        public void SetActiveRecursively(bool value) =>
            Host.ChangeActive(this, () => { foreach (GameObject g in Subtree()) g.activeSelf = value; });

        /// <summary>
        /// The options argument is not passed on to Host.Send, so RequireReceiver and
        /// DontRequireReceiver act alike here. Unity logs an error under RequireReceiver when no
        /// script on the object has the method.
        /// </summary>
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Host.Send(new[] { this }, method, value);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);

        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Host.Send(Subtree(), method, value);
        public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);

        /// <summary>
        /// Only an exact name match is tried in this stub. Unity also reads a name containing '/'
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        /// <summary>
        /// Component.tag can only be read in this stub, while Unity's can also be set.
        /// </summary>
        public string tag => gameObject.tag;
        public Renderer renderer => gameObject.renderer;
        public Collider collider => gameObject.collider;
        public Rigidbody rigidbody => gameObject.rigidbody;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => gameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, options);
        public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(method, value, options);
        public void BroadcastMessage(string method, SendMessageOptions options) => gameObject.BroadcastMessage(method, options);
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;
        bool _enabled = true;

        public override bool enabled
        {
            get => _enabled;
            set { _enabled = value; Host.Refresh(this); }
        }

        public void Invoke(string method, float time) => Host.invokes.Add((this, method, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Host.coroutines.Add((this, routine, Time.frameCount));
            return new Coroutine();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position, rotation and scale, as the engine does.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            _parent?.children.Remove(this);
            _parent = value;
            _parent?.children.Add(this);
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }
    }
}
