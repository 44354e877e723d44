// Stand-in for Unity's Transform: a parent/child hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the parent/child hierarchy and local position, rotation and scale as Unity's Transform
    /// does, but LookAt(point, worldUp) ignores worldUp here and turns only toward the point,
    /// unlike Unity, which uses worldUp as the up direction of the result.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentT;
        [NonSerialized] internal readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => Children.Count;
        public Transform GetChild(int i) => Children[i];
        public IEnumerator GetEnumerator() => Children.ToArray().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.Children.Remove(this);
            else gameObject.scene?.Roots.Remove(gameObject);
            parentT = p;
            if (p != null)
            {
                p.Children.Add(this);
                gameObject.scene = null;
                gameObject.SetScene(p.gameObject.scene);
            }
            else gameObject.SetScene(gameObject.scene ?? Engine.TargetScene);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (wasActive != gameObject.activeInHierarchy)
                foreach (var g in Engine.Subtree(gameObject))
                    if (g.activeInHierarchy == !wasActive) Engine.ActiveChanged(g, !wasActive);
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void LookAt(Vector3 point, Vector3 worldUp) => LookAt(point);
        public void LookAt(Vector3 point)
        {
            if ((point - position).sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(point - position);
        }

        // "A/B" walks the children by name.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.Children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}
