/*
 * Shows one floating tip: it sets the text, waits 0.5 s, rises 300 local units over 0.8 s, then
 * hides, returns to its origin and calls the callback so the item can be reused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TipItem : MonoBehaviour
{
    [SerializeField] private Text m_Tip;

    public void Show(string info, System.Action callBack)
    {
        m_Tip.text = info;
        gameObject.SetActive(true);
        var seq = DG.Tweening.DOTween.Sequence();
        seq.SetAutoKill();
        seq.SetDelay(0.5f);
        seq.Append(transform.DOLocalMoveY(300, 0.8f));
        seq.OnComplete(() =>
        {
            gameObject.SetActive(false);
            // Resetting the position makes the next Show start from the same place.
            transform.localPosition = Vector3.zero;
            Tools.Notify(callBack);
        });
    }
}
