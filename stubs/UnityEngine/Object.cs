// Stand-in for the Unity engine: objects, components and the scene hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0660, CS0661 // Equals stays reference equality.

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // A destroyed object reads as null, as in Unity.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// With t 0 the object is removed at once in this stub, so it reads as null for the rest of
        /// the frame. Unity destroys it only after the current Update loop ends.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f) Engine.Schedule(obj, t, () => Destroy(obj));
            else if (obj) obj.Remove();
        }

        internal virtual void Remove() => destroyed = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null, original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, string name)
        {
            GameObject copy = new GameObject(name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // Fields are copied shallowly, so references to the original's children or
                // components still point at the original; Unity's Instantiate remaps them to the
                // copy. Awake also runs here even when the copy is inactive, unlike Unity.
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is MonoBehaviour b)
                {
                    b.started = false;
                    Engine.Call(b, "Awake");
                }
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform, child.gameObject.name);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// OnEnable and OnDisable are never called here, unlike Unity's SetActive.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour) Engine.Call(c, "Awake");
            return c;
        }

        // Calls the method, private or public, on each MonoBehaviour of the object.
        public void SendMessage(string methodName, object value)
        {
            // The argument is always passed, so a receiving method with no parameter throws here,
            // while Unity calls it and drops the argument. A message that has no receiver is
            // silent here; Unity logs an error.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (b) Engine.Call(b, methodName, value);
        }

        internal override void Remove()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform) child.gameObject.Remove();
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal override void Remove()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.Schedule(this, time, () => Engine.Call(this, methodName));
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 local;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Rotation is a plain field here: it is neither composed with the parent's rotation nor
        /// used by position, unlike Unity's world rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public Transform root => parent ? parent.root : this;

        // World position; a child stores its offset to its parent and so moves with it.
        public Vector3 position
        {
            // The parent's rotation and scale are ignored here; Unity transforms the local
            // position through both.
            get => parent ? parent.position + local : local;
            set => local = parent ? value - parent.position : value;
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Only a direct child's exact name matches here; Unity's Find also takes paths such as
        /// "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
