// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool persistent;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        internal GameObject root { get { return transform.parent == null ? this : transform.parent.gameObject.root; } }

        // A prefab and its children stay outside the scene.
        internal bool inScene { get { return !destroyed && !root.prefab; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Activating wakes the behaviours that were never awake; deactivating stops the coroutines
        /// of this object and its children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy) Host.awakeTree(this);
            if (wasActive && !activeInHierarchy)
            {
                foreach (MonoBehaviour mb in all<MonoBehaviour>(true)) mb.routines.Clear();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)addComponent(typeof(T));
        }

        internal Component addComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.components.Add(c);
            if (Host.suspended == 0 && inScene && activeInHierarchy) Host.awake(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject o in Host.objects.ToList())
            {
                if (!o.inScene || !o.activeInHierarchy || o.name != parts[0] || (parts.Length > 1 && o.transform.parent != null)) continue;
                Transform t = parts.Length == 1 ? o.transform : o.transform.Find(name.Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return all<T>(false).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return all<T>(false).ToArray(); }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        // Depth first through this object and its children; inactive ones only when asked.
        internal IEnumerable<T> all<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<T>();
            return components.OfType<T>().Concat(transform.children.ToList().SelectMany(c => c.gameObject.all<T>(includeInactive)));
        }
    }
}
