// Stands in for UnityEngine.Transform and RectTransform: the hierarchy, Find by path, sibling order
// and local/world positions, rotations and scales with real math. RectTransform keeps its anchored
// position in the local x and y.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public Transform root => parentField is null ? this : parentField.root;
        public int childCount => children.Count;

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRotationField.eulerAngles; }
            set { localRotationField = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentField is null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField is null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField is null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal Vector3 lossyScale => parentField is null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
            return parentField is null ? p : parentField.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentField is null ? point : parentField.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotationField) * (p - localPositionField);
            return new Vector3(Div(p.x, localScaleField.x), Div(p.y, localScaleField.y), Div(p.z, localScaleField.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotationField = localRotationField * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotationField = localRotationField * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentField)) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentField is not null) parentField.children.Remove(this);
            else Player.RemoveRoot(gameObject);
            parentField = p;
            if (p is not null) p.children.Add(this);
            else Player.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) gameObject.Activate();
            else if (wasActive && !isActive) gameObject.Deactivate();
        }

        /// <summary>On an open placeholder a missing child is made, as Find makes a missing path.</summary>
        public Transform GetChild(int index)
        {
            // Unity never adds a child here: an index past the last child throws, as the list
            // indexer below does on an object that is not open.
            while (gameObject.open && index >= children.Count)
                GameObject.Placeholder("Child" + children.Count, gameObject.asset).transform.SetParent(this, false);
            return children[index];
        }

        /// <summary>
        /// Unity gives a root object its index among the scene's roots, where here every root reads
        /// 0.
        /// </summary>
        public int GetSiblingIndex() { return parentField is null ? 0 : parentField.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // Unity reorders a root object among the scene's roots, where here a root stays where
            // it is.
            if (parentField is null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(Mathf.Clamp(index, 0, parentField.children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a child by name or path ("a/b"); on an open placeholder a missing path is made.</summary>
        public Transform Find(string n)
        {
            Transform found = FindExisting(n);
            // Unity's Find only searches and gives null for a missing path; only the open case
            // here differs from it.
            if (found is not null || !gameObject.open) return found;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.FindExisting(part);
                if (next is null)
                {
                    GameObject go = GameObject.Placeholder(part, gameObject.asset);
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }

        internal Transform FindExisting(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.parentField; if (t is null) return null; continue; }
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part && !child.destroyed) { next = child; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPositionField = other.localPositionField;
            localRotationField = other.localRotationField;
            localScaleField = other.localScaleField;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public enum Space { World, Self }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        /// <summary>
        /// These are plain values here, where in Unity offsetMin and offsetMax are worked out from
        /// anchoredPosition and sizeDelta and write back to them.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Only sizeDelta sets the size here, where in Unity the rect also takes the parent's size
        /// times the anchor span, so with stretched anchors the two differ.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // Unity subtracts the parent's size times the anchor span from size before storing it
            // in sizeDelta, so the two agree only when anchorMin and anchorMax meet on that axis.
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }

        /// <summary>Anchors the rect to one edge of its parent, inset from it, with the given size along that axis.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            bool end = edge == Edge.Right || edge == Edge.Top;
            float anchor = end ? 1f : 0f;
            if (horizontal)
            {
                anchorMin = new Vector2(anchor, anchorMin.y); anchorMax = new Vector2(anchor, anchorMax.y);
                sizeDelta = new Vector2(size, sizeDelta.y);
                float x = end ? -inset - size * (1f - pivot.x) : inset + size * pivot.x;
                anchoredPosition = new Vector2(x, anchoredPosition.y);
            }
            else
            {
                anchorMin = new Vector2(anchorMin.x, anchor); anchorMax = new Vector2(anchorMax.x, anchor);
                sizeDelta = new Vector2(sizeDelta.x, size);
                float y = end ? -inset - size * (1f - pivot.y) : inset + size * pivot.y;
                anchoredPosition = new Vector2(anchoredPosition.x, y);
            }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta;
                offsetMin = r.offsetMin; offsetMax = r.offsetMax;
            }
        }

        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
    }
}
