// Stand-in for the engine's scene object (UnityEngine.GameObject): components, activity, tags and lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool activeSelfField = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>A new object with the given components; a RectTransform among them takes the Transform's place.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            Host.objects.Add(this);
            foreach (Type c in components) if (c != typeof(RectTransform)) AddComponent(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public bool activeSelf { get { return activeSelfField; } internal set { activeSelfField = value; } }
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // A destroyed object is left as it is here; Unity throws MissingReferenceException
            // when a destroyed GameObject is used.
            if (activeSelfField == value || destroyed) return;
            activeSelfField = value;
            foreach (GameObject g in transform.Tree())
                foreach (Component c in g.components.ToArray())
                {
                    if (!value && c is MonoBehaviour m) m.StopAllCoroutines();
                    Host.Refresh(c);
                }
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// Only the given type is added; its [RequireComponent] types are not added first, as Unity
        /// would add them.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.Refresh(c);
            return c;
        }

        // A destroyed object asked for its components throws, as in the engine.
        internal IEnumerable<Component> Live => destroyed ? throw new MissingReferenceException("GameObject '" + name + "' is destroyed") : components.Where(c => !c.destroyed);

        public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => Live.FirstOrDefault(c => IsNamed(c.GetType(), type));
        static bool IsNamed(Type t, string name) => t != null && (t.Name == name || IsNamed(t.BaseType, name));
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            transform.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Live).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/');
                Transform root = Host.Active().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0])?.transform;
                Transform found = root == null ? null : parts.Length == 1 ? root : root.Find(string.Join("/", parts.Skip(1)));
                return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
            }
            return Host.Active().FirstOrDefault(g => g.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives null here, or an empty array below, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.Active().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(g => g.tag == tag).ToArray();
    }
}
