// Stand-in for the interactive controls (UnityEngine.UI): Selectable, Button, Slider, Scrollbar and ScrollRect, driven by the pointer handlers; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    //------------------------------------------------------------------
    // Selectable
    //------------------------------------------------------------------

    /// <summary>A control that can be interactable, selected and pressed.</summary>
    public class Selectable : UIBehaviour,
        IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        /// <summary>The target graphic when it is an Image.</summary>
        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null)
                m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>Interactable itself and not blocked by a non-interactable CanvasGroup above it.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable && GroupsAllowInteraction();
        }

        private bool GroupsAllowInteraction()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable)
                        return false;
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            // Pressing a control selects it.
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }

        /// <summary>Selection draws nothing here; the game's pad cursor calls these to move between buttons.</summary>
        public virtual void OnSelect(BaseEventData eventData) { }

        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    //------------------------------------------------------------------
    // Button
    //------------------------------------------------------------------

    /// <summary>A click on an active, interactable button invokes onClick.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            Press();
        }
    }

    //------------------------------------------------------------------
    // Slider
    //------------------------------------------------------------------

    /// <summary>A value kept between the prefab's minimum and maximum (whole numbers when it says so); a change fires onValueChanged.</summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private bool m_WholeNumbers = false;
        private float m_value;
        private SliderEvent m_changed = new SliderEvent();

        public float value
        {
            get { return m_value; }
            set
            {
                float kept = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_WholeNumbers)
                    kept = Mathf.Round(kept);
                if (kept == m_value)
                    return;
                m_value = kept;
                m_changed.Invoke(kept);
            }
        }

        public SliderEvent onValueChanged
        {
            get { return m_changed; }
        }
    }

    //------------------------------------------------------------------
    // Scrollbar
    //------------------------------------------------------------------

    /// <summary>A bar with a handle that the pointer presses.</summary>
    public class Scrollbar : Selectable
    {
        [SerializeField] private RectTransform m_HandleRect;

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
        }
    }

    //------------------------------------------------------------------
    // ScrollRect
    //------------------------------------------------------------------

    /// <summary>
    /// Moves its content with a drag, on the axes it allows: the content follows the pointer's travel, which is
    /// in screen pixels and divided by the canvas scale. The game's lists anchor their content at the top-left
    /// of the view, so unless the movement is unrestricted the content stays between 0 and (content height -
    /// view height) on y and between -(content width - view width) and 0 on x. Nothing is drawn, so no glide
    /// or bounce is played after the drag; inertia, decelerationRate and scrollSensitivity are kept for the lists
    /// that set them.
    /// </summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic }

        [SerializeField] private RectTransform m_Content;

        private bool m_held;
        private Vector2 m_pointerAtStart;
        private Vector2 m_contentAtStart;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;

        protected override void OnDisable()
        {
            m_held = false;
            base.OnDisable();
        }

        public override bool IsActive()
        {
            return base.IsActive() && m_Content != null;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            m_held = eventData.button == PointerEventData.InputButton.Left && IsActive();
            if (!m_held)
                return;
            m_pointerAtStart = eventData.position;
            m_contentAtStart = m_Content.anchoredPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_held || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;

            Vector2 moved = m_contentAtStart + (eventData.position - m_pointerAtStart) / CanvasScale();
            Vector2 at = m_Content.anchoredPosition;
            Vector2 spare = m_Content.rect.size - ((RectTransform)transform).rect.size;
            if (horizontal)
                at.x = movementType == MovementType.Unrestricted ? moved.x : Mathf.Clamp(moved.x, -Mathf.Max(0, spare.x), 0);
            if (vertical)
                at.y = movementType == MovementType.Unrestricted ? moved.y : Mathf.Clamp(moved.y, 0, Mathf.Max(0, spare.y));
            m_Content.anchoredPosition = at;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                m_held = false;
        }

        /// <summary>The scale factor of the outermost canvas above (1 when there is none).</summary>
        private float CanvasScale()
        {
            float scale = 1f;
            for (Transform t = transform; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                    scale = c.scaleFactor;
            }
            return scale > 0 ? scale : 1f;
        }
    }
}
