// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour, Transform and RectTransform (Unity
// engine). Every GameObject's transform is a RectTransform, so UI code finds one on any object.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, started;
        internal void Attach(GameObject go) => owner = go;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        // エンジン側の動き（アニメーターなど）が有効化・毎フレームで受け取る
        internal virtual void EngineEnable() { }
        internal virtual void EngineTick(float dt) { }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unity logs an error and starts nothing when the GameObject is inactive, but this stub
        /// starts the coroutine anyway.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>
        /// worldPositionStays is ignored and the local values are kept, so the world pose moves
        /// with the new parent. Unity, given true, adjusts them to keep the world pose.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parentT == p) return;
            bool before = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            bool after = gameObject.activeInHierarchy;
            if (before != after && !gameObject.destroyed) Engine.ActiveChanged(gameObject, after);
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 d = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                Vector3 s = parentT.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = Vector2.zero, anchorMax = Vector2.one, pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = Vector2.zero;
        /// <summary>
        /// Only sizeDelta and pivot count here. Unity also adds the parent's size between the
        /// anchors.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = position + new Vector3(r.xMin, r.yMin, 0);
            corners[1] = position + new Vector3(r.xMin, r.yMax, 0);
            corners[2] = position + new Vector3(r.xMax, r.yMax, 0);
            corners[3] = position + new Vector3(r.xMax, r.yMin, 0);
        }
    }
}
