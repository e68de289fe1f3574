using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI事件监听组件
/// Added to a GameObject by UIEvent. The EventSystem delivers pointer events to its handler
/// interfaces, and each event goes to the callbacks registered for its EventTriggerType.
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// One callback list per event type. A multicast delegate keeps duplicates and removes by
    /// delegate equality, one subscription per removal.
    /// </summary>
    private Dictionary<EventTriggerType, Action<PointerEventData>> m_CallBacks = new Dictionary<EventTriggerType, Action<PointerEventData>>();

    public void AddListener(EventTriggerType type, Action<PointerEventData> callBack)
    {
        Action<PointerEventData> callBacks;
        m_CallBacks.TryGetValue(type, out callBacks);
        m_CallBacks[type] = callBacks + callBack;
    }

    public void RemoveListener(EventTriggerType type, Action<PointerEventData> callBack)
    {
        Action<PointerEventData> callBacks;
        if (m_CallBacks.TryGetValue(type, out callBacks))
        {
            m_CallBacks[type] = callBacks - callBack;
        }
    }

    private void Notify(EventTriggerType type, PointerEventData eventData)
    {
        Action<PointerEventData> callBacks;
        if (m_CallBacks.TryGetValue(type, out callBacks))
        {
            Tools.Notify(callBacks, eventData);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Notify(EventTriggerType.PointerClick, eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Notify(EventTriggerType.PointerDown, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Notify(EventTriggerType.PointerUp, eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Notify(EventTriggerType.BeginDrag, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Notify(EventTriggerType.Drag, eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Notify(EventTriggerType.EndDrag, eventData);
    }
}
