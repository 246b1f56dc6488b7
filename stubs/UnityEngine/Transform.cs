// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local/world placement,
// rect layout as plain data) and RectTransformUtility.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] protected Vector3 localPositionField;
        [NonSerialized] Quaternion localRotationField = Quaternion.identity;
        [NonSerialized] Vector3 localScaleField = Vector3.one;

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// The enumerator walks a copy of the child list taken at this call. Reparenting or
        /// destroying children inside a foreach therefore still visits each of them once. Unity's
        /// enumerator reads the live children by index, so it can skip some in that case.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }

        public virtual Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
        public Vector3 localEulerAngles { get { return localRotationField.eulerAngles; } set { localRotationField = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotationField * Vector3.Scale(localScaleField, p);
            return parentField == null ? v : parentField.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotationField) * (p - localPosition);
            return new Vector3(Div(v.x, localScaleField.x), Div(v.y, localScaleField.y), Div(v.z, localScaleField.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasLive = gameObject.IsLive;
            EngineHost.SendTree(this, "OnBeforeTransformParentChanged");
            Detach();
            Attach(p, -1);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineHost.SendTree(this, "OnTransformParentChanged");
            bool live = gameObject.IsLive;
            if (!wasLive && live) EngineHost.ActivateTree(this);
            else if (wasLive && !live) EngineHost.DeactivateTree(this);
        }
        internal void Detach()
        {
            if (parentField != null) parentField.children.Remove(this);
            else EngineHost.RemoveRoot(gameObject);
            parentField = null;
        }
        internal void Attach(Transform p, int index)
        {
            parentField = p;
            if (p == null) { EngineHost.AddRoot(gameObject); return; }
            if (index < 0 || index > p.children.Count) p.children.Add(this);
            else p.children.Insert(index, this);
        }
        internal virtual void CopyTo(Transform t)
        {
            t.localPositionField = localPositionField;
            t.localRotationField = localRotationField;
            t.localScaleField = localScaleField;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }

        List<Transform> Siblings { get { return parentField != null ? parentField.children : EngineHost.RootTransforms(); } }
        public int GetSiblingIndex() { return Siblings.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) { EngineHost.MoveRoot(gameObject, index); return; }
            List<Transform> s = parentField.children;
            s.Remove(this);
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }
    }

    /// <summary>Layout as plain data: the rect follows anchors, sizeDelta and pivot inside the parent's rect.</summary>
    public sealed class RectTransform : Transform
    {
        [NonSerialized] Vector2 anchorMinField = new Vector2(0.5f, 0.5f), anchorMaxField = new Vector2(0.5f, 0.5f);
        [NonSerialized] Vector2 anchoredPositionField, sizeDeltaField = new Vector2(100, 100), pivotField = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return anchorMinField; } set { anchorMinField = value; Changed(); } }
        public Vector2 anchorMax { get { return anchorMaxField; } set { anchorMaxField = value; Changed(); } }
        public Vector2 anchoredPosition { get { return anchoredPositionField; } set { anchoredPositionField = value; } }
        public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; Changed(); } }
        public Vector2 pivot { get { return pivotField; } set { pivotField = value; Changed(); } }
        public Vector2 offsetMin
        {
            get { return anchoredPositionField - Vector2.Scale(sizeDeltaField, pivotField); }
            set { Vector2 d = value - offsetMin; sizeDeltaField -= d; anchoredPositionField += Vector2.Scale(d, Vector2.one - pivotField); Changed(); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPositionField + Vector2.Scale(sizeDeltaField, Vector2.one - pivotField); }
            set { Vector2 d = value - offsetMax; sizeDeltaField += d; anchoredPositionField += Vector2.Scale(d, pivotField); Changed(); }
        }

        Vector2 ParentSize { get { RectTransform p = parentField as RectTransform; return p != null ? p.rect.size : Vector2.zero; } }
        Vector2 AnchorReference
        {
            get
            {
                RectTransform p = parentField as RectTransform;
                if (p == null) return Vector2.zero;
                Rect pr = p.rect;
                Vector2 a = new Vector2(Mathf.Lerp(anchorMinField.x, anchorMaxField.x, pivotField.x), Mathf.Lerp(anchorMinField.y, anchorMaxField.y, pivotField.y));
                return pr.position + Vector2.Scale(a, pr.size);
            }
        }
        public override Vector3 localPosition
        {
            get { Vector2 v = AnchorReference + anchoredPositionField; return new Vector3(v.x, v.y, localPositionField.z); }
            set { anchoredPositionField = (Vector2)value - AnchorReference; localPositionField.z = value.z; }
        }
        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize;
                Vector2 size = new Vector2(ps.x * (anchorMaxField.x - anchorMinField.x) + sizeDeltaField.x, ps.y * (anchorMaxField.y - anchorMinField.y) + sizeDeltaField.y);
                return new Rect(-pivotField.x * size.x, -pivotField.y * size.y, size.x, size.y);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
        void Changed() { if (gameObject != null && gameObject.IsLive) EngineHost.SendTree(this, "OnRectTransformDimensionsChange", false); }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            RectTransform r = (RectTransform)t;
            r.anchorMinField = anchorMinField; r.anchorMaxField = anchorMaxField;
            r.anchoredPositionField = anchoredPositionField; r.sizeDeltaField = sizeDeltaField; r.pivotField = pivotField;
        }
    }

    /// <summary>Screen space equals the canvas's world space (no camera projection).</summary>
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            // The camera argument is ignored and the screen point is used directly as a world
            // point. Unity treats the point that way only when cam is null, as for a Screen Space
            // - Overlay canvas; otherwise it casts a ray from the camera.
            return rect.rect.Contains((Vector2)rect.InverseTransformPoint(screenPoint));
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored here and the result is always true. Unity returns false when
            // the camera's ray misses the rectangle's plane.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
