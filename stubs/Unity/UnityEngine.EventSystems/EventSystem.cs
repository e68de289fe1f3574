// Stand-in for UnityEngine.EventSystems: pointer events that the host (stubs/Player, tests) delivers to
// a target object reach the nearest handler of that event on it or its parents, as Unity's do.
using System;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only six of Unity's members are here, with Unity's values; enter, exit, drop, scroll and the
    /// select, move and submit kinds are absent.
    /// </summary>
    public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, BeginDrag = 13, EndDrag = 14 }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class AbstractEventData { }
    public class BaseEventData : AbstractEventData { }

    /// <summary>
    /// Unity's PointerEventData is built from an EventSystem and carries more, such as button,
    /// clickCount and pointerId; here it needs no argument and has only these five.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public static class EventSystem
    {
        /// <summary>Delivers one pointer event; returns the object that handled it, or null.</summary>
        public static GameObject Send(GameObject target, EventTriggerType type, PointerEventData data)
        {
            for (Transform t = target ? target.transform : null; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    // A handler's exception is printed and the event goes on, as Unity does.
                    try { handled |= Handle(c, type, data); }
                    catch (Exception e) { Debug.LogException(e); handled = true; }
                }
                if (handled) return t.gameObject;
            }
            return null;
        }

        static bool Handle(Component c, EventTriggerType type, PointerEventData data)
        {
            switch (type)
            {
                case EventTriggerType.PointerDown when c is IPointerDownHandler h: h.OnPointerDown(data); return true;
                case EventTriggerType.PointerUp when c is IPointerUpHandler h: h.OnPointerUp(data); return true;
                case EventTriggerType.PointerClick when c is IPointerClickHandler h: h.OnPointerClick(data); return true;
                case EventTriggerType.BeginDrag when c is IBeginDragHandler h: h.OnBeginDrag(data); return true;
                case EventTriggerType.Drag when c is IDragHandler h: h.OnDrag(data); return true;
                case EventTriggerType.EndDrag when c is IEndDragHandler h: h.OnEndDrag(data); return true;
            }
            return false;
        }
    }
}
