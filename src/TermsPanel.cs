/*
 * Hides this panel's GameObject when its close button is clicked. The click listener is added in
 * Awake and removed in OnDestroy, so it does not outlive the panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class TermsPanel : MonoBehaviour
{
    [SerializeField] private UIButton close;
    protected void Awake()
    {
        UIEvent.AddListener(close.gameObject, EventTriggerType.PointerClick, ClosePanel);
    }

    protected void OnDestroy()
    {
        UIEvent.RemoveListener(close.gameObject, EventTriggerType.PointerClick, ClosePanel);
    }

    private void ClosePanel(PointerEventData data)
    {
        // Deactivates instead of destroying, so the panel can be shown again with its listener
        // still attached.
        gameObject.SetActive(false);
    }
}
