// Stand-in for the Unity engine: objects, components and transforms, done plainly. Not Unity itself.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // False for null and for a destroyed object, as in Unity.
        public static implicit operator bool(Object obj)
        {
            return obj != null && obj.alive;
        }

        internal virtual bool alive { get { return true; } }

        /// <summary>
        /// A live copy of the object and its components with their field values, at that place.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            foreach (Component c in copy.components)
            {
                c.gameObject = copy;
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).awoken = ((MonoBehaviour)c).started = false;
                }
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Children go too.
        public static void Destroy(Object obj)
        {
            foreach (GameObject o in Engine.Family((GameObject)obj))
            {
                o.destroyed = true;
                Engine.objects.Remove(o);
            }
        }

        // Children stay too.
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed, kept;
        private bool activeSelf = true;

        /// <summary>
        /// Joins the loaded scene.
        /// </summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        internal override bool alive { get { return !destroyed; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Calls the method of that name on every script of the object, private ones included.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                Engine.Call(script, methodName, value);
            }
        }

        // An active object in the scene, or null.
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }

        public override string name { get { return gameObject.name; } }

        internal override bool alive { get { return gameObject.alive; } }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Its messages (Awake, Start, Update, FixedUpdate, OnTriggerEnter) are found by name and called by Engine.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>
    /// Rotations are kept as Euler angles; a child's position follows its parent's position and turn.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
        private Vector3 localAngles;

        // Only roots are moved by position here; children are placed by localPosition.
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localAngles; }
            set { localAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        // Adds the parent's angles, which is right for turns about one axis, as the pivots here make.
        public Vector3 eulerAngles
        {
            get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        internal bool IsChildOf(Transform ancestor)
        {
            return this == ancestor || (parent != null && parent.IsChildOf(ancestor));
        }

        private static float Wrap(float angle)
        {
            return (angle % 360.0f + 360.0f) % 360.0f;
        }
    }
}
