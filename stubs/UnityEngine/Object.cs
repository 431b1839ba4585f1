// Stand-in for UnityEngine.Object (Unity engine): the base of every engine object, with Unity's
// "destroyed equals null" rule, Instantiate (copies a GameObject tree with its components and points
// references inside the tree at the copies), Destroy, DontDestroyOnLoad and FindObjectOfType.
using System;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object o)
        {
            if (o == null) return;
            // Destruction happens at once here; Unity's Destroy waits until after the current
            // frame's Update loop, so the object still counts as alive until then.
            if (o is GameObject go) go.DestroyTree();
            else if (o is Component c) c.gameObject.RemoveComponent(c);
            else o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            // Unity's DontDestroyOnLoad works only on root objects; this stub climbs to the root
            // and keeps that whole tree.
            go.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            GameObject copy = Engine.CopyTree(src, parent);
            if (original is GameObject) return copy as T;
            int index = src.components.IndexOf((Component)(object)original);
            return copy.components[index] as T;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
