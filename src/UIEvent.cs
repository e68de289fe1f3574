using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI事件注册
/// Listeners are kept by a UIEventListener added to the GameObject on the first AddListener.
/// </summary>
public static class UIEvent
{
    public const EventTriggerType PointerClick = EventTriggerType.PointerClick;

    public static void AddListener(GameObject go, EventTriggerType type, Action<PointerEventData> callBack)
    {
        Tools.GetComponent<UIEventListener>(go).AddListener(type, callBack);
    }

    /// <summary>
    /// Removes one subscription equal to callBack; the same method group removes what it added.
    /// </summary>
    public static void RemoveListener(GameObject go, EventTriggerType type, Action<PointerEventData> callBack)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null)
        {
            listener.RemoveListener(type, callBack);
        }
    }
}
