// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        // What the engine does when the object is first active: scripts get Awake.
        internal virtual void onAwake() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Routine> routines = new List<Routine>();
        [NonSerialized] internal List<Invocation> invokes = new List<Invocation>();

        internal override void onAwake() { Host.send(this, "Awake"); }

        /// <summary>
        /// Runs the first step at once; the rest resume in the frames after.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { body = routine };
            routines.Add(r);
            Host.step(this, r);
        }

        public void StopCoroutine(IEnumerator routine) { routines.RemoveAll(r => r.body == routine); }

        public void StopAllCoroutines() { routines.Clear(); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { method = methodName, at = Host.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { invokes.Clear(); }

        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
    }

    internal sealed class Routine
    {
        internal IEnumerator body;
        internal double until;
        internal int frame;
    }

    internal sealed class Invocation
    {
        internal string method;
        internal double at;
        internal float rate;
    }

    /// <summary>
    /// Position and parent of an object; there is no rotation, and a parent's scale does not move
    /// its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                link(value);
                position = world;
            }
        }

        internal void link(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public void SetParent(Transform p) { parent = p; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
        public Transform GetChild(int index) { return children[index]; }
        public int childCount { get { return children.Count; } }
        public void Translate(Vector3 translation) { position = position + translation; }
        public Vector3 right { get { return Vector3.right; } }
        public Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
