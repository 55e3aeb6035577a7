// Stand-in for the UI layout pieces (UnityEngine.UI): the grid and vertical groups that place their children, RectMask2D and CanvasScaler.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    //------------------------------------------------------------------
    // Layout groups
    //------------------------------------------------------------------

    /// <summary>
    /// Places its active child rects (not those destroyed at the end of the frame) from its top-left corner, inside
    /// the padding. Unity does this in the canvas rebuild before drawing, after the frame's destroys, from the frame
    /// the group is enabled in; here an enabled group does it every
    /// LateUpdate and at the end of the frame it is enabled in (before its Start), so turning the group off leaves
    /// the children where they are. The views align their children to the upper left, so childAlignment is kept
    /// for them and places nothing otherwise.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(PlaceAtEndOfFrame());
        }

        private System.Collections.IEnumerator PlaceAtEndOfFrame()
        {
            yield return new WaitForEndOfFrame();
            LateUpdate();
        }

        protected virtual void LateUpdate()
        {
            if (!IsActive() || !(transform is RectTransform))
                return;
            var shown = new List<RectTransform>();
            foreach (Transform child in transform)
                if (child is RectTransform rect && child.gameObject.activeInHierarchy && !StandIn.DestroyQueued(child.gameObject))
                    shown.Add(rect);
            Place(shown);
        }

        /// <summary>Places the shown children, in sibling order.</summary>
        protected abstract void Place(List<RectTransform> children);

        /// <summary>Gives a child the size and puts its top-left corner x right of and y down from the group's top-left.</summary>
        protected static void PutAt(RectTransform child, float x, float y, Vector2 size)
        {
            child.anchorMin = child.anchorMax = new Vector2(0f, 1f);
            child.sizeDelta = size;
            child.anchoredPosition = new Vector2(x + size.x * child.pivot.x, -y - size.y * (1f - child.pivot.y));
        }
    }

    /// <summary>
    /// Places the children in cells of cellSize with spacing between them, line by line from the top-left: rows
    /// when startAxis is Horizontal, columns when it is Vertical. A line holds constraintCount cells when the
    /// count is fixed (the lists fix the columns of a vertical list and the rows of a horizontal one), else as
    /// many as fit the width.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        private int m_lineLength = 2;

        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get { return m_lineLength; } set { m_lineLength = Mathf.Max(1, value); } }

        protected override void Place(List<RectTransform> children)
        {
            int perLine = constraintCount;
            if (constraint == Constraint.Flexible)
            {
                float room = ((RectTransform)transform).rect.width - padding.horizontal + spacing.x;
                float step = cellSize.x + spacing.x;
                perLine = step > 0 ? Mathf.Max(1, Mathf.FloorToInt((room + 0.001f) / step)) : Mathf.Max(1, children.Count);
            }
            for (int i = 0; i < children.Count; i++)
            {
                int along = i % perLine, line = i / perLine;
                int column = startAxis == Axis.Horizontal ? along : line;
                int row = startAxis == Axis.Horizontal ? line : along;
                PutAt(children[i], padding.left + column * (cellSize.x + spacing.x), padding.top + row * (cellSize.y + spacing.y), cellSize);
            }
        }
    }

    /// <summary>Stacks the children from the top down, each keeping its own size, all at the left edge.</summary>
    public class VerticalLayoutGroup : LayoutGroup
    {
        protected override void Place(List<RectTransform> children)
        {
            float y = padding.top;
            foreach (RectTransform child in children)
            {
                Vector2 size = child.rect.size;
                PutAt(child, padding.left, y, size);
                y += size.y;
            }
        }
    }

    //------------------------------------------------------------------
    // RectMask2D
    //------------------------------------------------------------------

    /// <summary>Clips its children to its rect: a point outside it hits none of them.</summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    //------------------------------------------------------------------
    // CanvasScaler
    //------------------------------------------------------------------

    /// <summary>
    /// Sets the scale factor of its root canvas from the screen while enabled. The game's scalers scale the
    /// reference resolution onto the screen by its width (m_MatchWidthOrHeight 0) or its height (1); a plain
    /// scaler keeps the scale at 1.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public enum ScreenMatchMode { MatchWidthOrHeight }

        protected float m_ReferencePixelsPerUnit = 100;   // set by the game's scalers; sprites are one pixel to a unit here
        protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        protected ScreenMatchMode m_ScreenMatchMode;
        protected float m_MatchWidthOrHeight = 0;

        public ScaleMode uiScaleMode { get; set; }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Update();
        }

        protected override void OnDisable()
        {
            ScaleCanvas(1f);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (uiScaleMode != ScaleMode.ScaleWithScreenSize)
            {
                ScaleCanvas(1f);
                return;
            }
            float byWidth = Screen.width / m_ReferenceResolution.x;
            float byHeight = Screen.height / m_ReferenceResolution.y;
            ScaleCanvas(Mathf.Lerp(byWidth, byHeight, m_MatchWidthOrHeight));
        }

        private void ScaleCanvas(float scale)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas)
                return;
            if (canvas.scaleFactor != scale)
                canvas.scaleFactor = scale;
        }
    }
}
