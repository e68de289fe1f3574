using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 从中心缩放打开和关闭的界面
/// Opening grows the panel from zero to full scale; closing shrinks it back and hides it only when
/// the shrink ends. The panel is already closed (popped, listeners removed) while it shrinks.
/// </summary>
public class CenterScaleOpenPanel : UIBasePanel
{
    private const float ScaleTime = 0.25f;

    private Tweener m_ScaleTween;

    protected override void ShowPanel()
    {
        // A shrink still running is completed first, so its close callbacks run before this open.
        m_ScaleTween?.Kill(true);
        base.ShowPanel();
        transform.localScale = Vector3.zero;
        m_ScaleTween = transform.DOScale(Vector3.one, ScaleTime).SetEase(Ease.OutBack).OnComplete(() =>
        {
            m_ScaleTween = null;
        });
    }

    protected override void HidePanel(Action finish)
    {
        m_ScaleTween?.Kill(true);
        m_ScaleTween = transform.DOScale(Vector3.zero, ScaleTime).SetEase(Ease.InBack).OnComplete(() =>
        {
            m_ScaleTween = null;
            base.HidePanel(finish);
        });
    }
}
