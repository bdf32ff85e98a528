// Stand-in for the Unity engine: Transform (hierarchy, Find with placeholders, positions) and RectTransform (held values).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent/children hierarchy and builds world position, rotation and scale by composing
    /// local values up the parent chain; SetParent with worldPositionStays turns the saved world
    /// values back into local ones.
    /// </summary>
    public class Transform : Component
    {
        [NonCopied] Transform parentTr;
        [NonCopied] internal List<Transform> children = new List<Transform>();
        [NonCopied] internal List<Transform> placeholders = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform() { }

        internal override bool IsNull { get { return destroyed || gameObject.placeholder; } }

        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }

        public Vector3 position
        {
            get { return parentTr is null ? localPosition : parentTr.TransformPoint(localPosition); }
            set { localPosition = parentTr is null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr is null ? localRotation : parentTr.rotation * localRotation; }
            set { localRotation = parentTr is null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        internal Vector3 lossyScale { get { return parentTr is null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public int childCount { get { return children.Count; } }

        internal Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTr is null ? p : parentTr.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTr is not null) p = parentTr.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            Vector3 s = localScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTr is not null) { parentTr.children.Remove(this); parentTr.placeholders.Remove(this); }
            parentTr = p;
            if (p is not null) (gameObject.placeholder ? p.placeholders : p.children).Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            PlayerLoop.Activate(gameObject);
        }

        internal void AttachTo(Transform p)
        {
            parentTr = p;
            p.children.Add(this);
        }

        public Transform GetChild(int index) { return children[index]; }

        public void SetSiblingIndex(int index)
        {
            if (parentTr is null || !parentTr.children.Remove(this)) return;
            parentTr.children.Insert(Mathf.Clamp(index, 0, parentTr.children.Count), this);
        }

        /// <summary>
        /// A path part that matches no child gives a new placeholder child here, so Find never
        /// returns null, unlike Unity, which returns null.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.Find(c => !c.destroyed && c.name == part);
                if (next is null) next = t.placeholders.Find(c => !c.destroyed && c.name == part);
                if (next is null)
                {
                    next = new GameObject(part, true).transform;
                    next.parentTr = t;
                    t.placeholders.Add(next);
                }
                t = next;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }

    /// <summary>
    /// Anchors, pivot, sizeDelta and offsets are only stored and derived from each other here;
    /// unlike Unity, changing them never moves localPosition x or y.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        internal Vector2 pivot = new Vector2(0.5f, 0.5f), anchoredPosition, sizeDelta = new Vector2(100, 100);

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }
    }
}
