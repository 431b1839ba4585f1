// Stand-in for UnityEngine.GameObject (Unity engine): a named object with a Transform, components and
// an active flag; becoming active in the hierarchy wakes and enables its scripts as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        internal bool isPrefab;
        public Transform transform { get; }
        public override string name { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, where Unity gives a new GameObject a
            // plain Transform.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy =>
            activeSelfFlag && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);
        internal GameObject Root { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.ActiveChanged(this, after);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            Engine.ComponentRemoved(c);
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy) Engine.ActiveChanged(this, false);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray()) Engine.Destroyed(c);
            destroyed = true;
            transform.SetParent(null);
            Engine.Unregister(this);
        }

        // 名前（"親/子" の道筋も可）でシーン上のアクティブなオブジェクトを探す
        public static GameObject Find(string path)
        {
            // Leading slashes are trimmed off, so a path such as "/A/B" need not start at a root
            // object, whereas Unity takes a leading slash to mean A must be a root.
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok) return go;
            }
            return null;
        }
    }
}
