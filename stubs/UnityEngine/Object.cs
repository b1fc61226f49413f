// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object equals null, as in the engine.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b) { return isNull(a) ? isNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !isNull(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        private static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static void Destroy(Object obj, float t = 0f) { Host.destroyLater(obj, t); }

        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.root.persistent = true;
        }

        /// <summary>
        /// Copies the original's whole hierarchy into the scene, each component with the original's
        /// serialized values, and wakes the copy before returning it.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            Host.suspended++;
            GameObject copy = clone(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component) copyFields((Component)pair.Key, (Component)pair.Value, copies);
            }
            Host.suspended--;
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            Host.awakeTree(copy);
            return copies[original];
        }

        private static GameObject clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) copies[c] = copy.addComponent(c.GetType());
            }
            copy.transform.link(parent);
            foreach (Transform child in source.transform.children) clone(child.gameObject, copy.transform, copies);
            return copy;
        }

        // The engine copies an engine component's state and a script's public fields; a script's
        // private fields keep the values its constructor gives them.
        private static void copyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
                    {
                        f.SetValue(to, remap(f.GetValue(from), copies));
                    }
                }
            }
        }

        // References inside the copied hierarchy point at their copies; lists are copied by value.
        private static object remap(object value, Dictionary<Object, Object> copies)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) return copies.TryGetValue(o, out Object copy) ? copy : o;
            IList list = value as IList;
            if (list == null) return value;
            IList result = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array) result[i] = remap(list[i], copies); else result.Add(remap(list[i], copies));
            }
            return result;
        }
    }
}
