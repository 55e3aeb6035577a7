// Stand-in for the event system (UnityEngine.EventSystems): event data, handler interfaces, ExecuteEvents, EventTrigger and the raycasters; no input module runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    //------------------------------------------------------------------
    // Base behaviour
    //------------------------------------------------------------------

    /// <summary>Base of the UI behaviours: the lifecycle methods are virtual so subclasses extend them.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }

        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>True while the component is enabled and its object is active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    //------------------------------------------------------------------
    // Event data
    //------------------------------------------------------------------

    public class BaseEventData
    {
        private readonly EventSystem m_system;

        public BaseEventData(EventSystem eventSystem)
        {
            m_system = eventSystem;
        }

        /// <summary>The event system's selection; without an event system nothing is selected.</summary>
        public GameObject selectedObject
        {
            get { return m_system != null ? m_system.currentSelectedGameObject : null; }
            set { if (m_system != null) m_system.SetSelectedGameObject(value, this); }
        }
    }

    /// <summary>What a pointer did: where it is and was pressed, and the objects it pressed, drags and is over.</summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public InputButton button { get; set; }
    }

    /// <summary>One hit of a raycast: the object under the pointer.</summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    //------------------------------------------------------------------
    // Handler interfaces
    //------------------------------------------------------------------

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    //------------------------------------------------------------------
    // ExecuteEvents
    //------------------------------------------------------------------

    /// <summary>Sends an event to the handlers of an object: each active, enabled component that implements the handler.</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);
        internal static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        internal static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var found = new List<T>();
            if (go == null || !go.activeInHierarchy)
                return found;
            foreach (Component c in go.GetComponents<Component>())
                if (c is T handler && !(c is Behaviour b && !b.isActiveAndEnabled))
                    found.Add(handler);
            return found;
        }

        /// <summary>Calls the function on every handler of the target (an exception is logged); true when there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T handler in handlers)
            {
                try { functor(handler, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>The object itself or its nearest parent that has a handler for T, or null.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0)
                    return t.gameObject;
            return null;
        }
    }

    //------------------------------------------------------------------
    // EventSystem
    //------------------------------------------------------------------

    /// <summary>Holds the selected object and asks the raycasters what is under a pointer.</summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_enabled = new List<EventSystem>();

        private GameObject m_selected;
        private bool m_selecting;

        /// <summary>The first enabled event system.</summary>
        public static EventSystem current
        {
            get { return s_enabled.Count > 0 ? s_enabled[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_selected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_enabled.Add(this);
        }

        protected override void OnDisable()
        {
            s_enabled.Remove(this);
            base.OnDisable();
        }

        /// <summary>Deselects the old object and selects the new one, telling both their handlers (a select from a handler is refused).</summary>
        internal void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_selecting || selected == m_selected)
                return;
            m_selecting = true;
            ExecuteEvents.Execute(m_selected, pointer, ExecuteEvents.deselectHandler);
            m_selected = selected;
            ExecuteEvents.Execute(m_selected, pointer, ExecuteEvents.selectHandler);
            m_selecting = false;
        }

        /// <summary>Asks every enabled raycaster for hits at the pointer's position.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster module in BaseRaycaster.s_enabled)
                if (module != null && module.IsActive())
                    module.Raycast(eventData, raycastResults);
        }

        /// <summary>No input module tracks the pointers, so none counts as over a UI object.</summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }

    //------------------------------------------------------------------
    // EventTrigger
    //------------------------------------------------------------------

    public enum EventTriggerType { PointerDown, PointerUp, PointerClick, Select, Deselect, InitializePotentialDrag, BeginDrag, Drag, EndDrag }

    /// <summary>Receives the pointer and selection events and calls the callbacks of the entries registered for each.</summary>
    public class EventTrigger : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler,
        ISelectHandler, IDeselectHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField]
        private List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get { return m_Delegates ?? (m_Delegates = new List<Entry>()); }
        }

        private void Run(EventTriggerType id, BaseEventData eventData)
        {
            // Counted each pass, so an entry added by a callback is also run.
            for (int i = 0; i < triggers.Count; ++i)
                if (triggers[i].eventID == id && triggers[i].callback != null)
                    triggers[i].callback.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { Run(EventTriggerType.InitializePotentialDrag, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Run(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Run(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Run(EventTriggerType.EndDrag, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Run(EventTriggerType.Select, eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { Run(EventTriggerType.Deselect, eventData); }
    }

    //------------------------------------------------------------------
    // Raycasters
    //------------------------------------------------------------------

    /// <summary>Finds the UI objects under a pointer; an enabled raycaster is asked by the event system.</summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_enabled = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_enabled.Contains(this))
                s_enabled.Add(this);
        }

        protected override void OnDisable()
        {
            s_enabled.Remove(this);
            base.OnDisable();
        }
    }
}
