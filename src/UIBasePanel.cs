using System;
using UnityEngine;

/// <summary>
/// 所有界面的基类
/// A panel lives under UIManager's DisUIRoot on layer DisUI while closed (UIManager.GetPanel leaves
/// it there hidden at zero scale); Open moves it under UIRoot on layer UI2D and pushes it on
/// UIManager's stack, Close does the reverse.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
    /// <summary>
    /// True shows UIManager's shared dark mask behind this panel; panels clear it in InitPanel.
    /// </summary>
    protected bool m_Mask = true;

    /// <summary>
    /// False keeps the panel open when UIManager.ClearPanel empties the stack.
    /// </summary>
    protected bool m_IsClose = true;

    private int m_SortingOrder;

    /// <summary>
    /// 界面关闭后的通知
    /// </summary>
    public Action OnClosedNotify;

    public bool IsClose
    {
        get { return m_IsClose; }
    }

    /// <summary>
    /// The panel's order among the open panels, taken from UIManager.GetPanelIndex when it opens.
    /// </summary>
    public int SortingOrder
    {
        get { return m_SortingOrder; }
    }

    #region 生命周期

    /// <summary>
    /// InitPanel runs here, once, so it is done before InitData and the first Open.
    /// </summary>
    protected virtual void Awake()
    {
        InitPanel();
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    #endregion

    /// <summary> 界面传入的参数 由界面自己解析数据 </summary>
    public virtual void InitData(object objet)
    {
    }

    /// <summary> 初始化 </summary>
    protected virtual void InitPanel()
    {
    }

    #region 开关界面

    /// <summary>
    /// 打开界面
    /// </summary>
    public virtual void Open(Action callBack = null)
    {
        ShowPanel();
        gameObject.layer = LayerMask.NameToLayer(GlobalEnum.CanvasType.UI2D.ToString());
        m_SortingOrder = Singleton<UIManager>.Instance.GetPanelIndex();
        Singleton<UIManager>.Instance.PushPanel(this);
        PreOpen();
        Tools.Notify(callBack);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public virtual void Close(Action callBack = null)
    {
        PreClose();
        Singleton<UIManager>.Instance.PopPanel(this);
        // The shared mask goes back behind the panel now on top, if that panel uses it.
        UIBasePanel top = Singleton<UIManager>.Instance.GetTopPanel();
        if (top != null && top.m_Mask && Singleton<UIManager>.Instance.Mask.transform.parent == transform)
        {
            Singleton<UIManager>.Instance.SetMask(top.transform);
        }
        // The shared header goes back to the CommUIPanel now on top, with current values.
        if (this is CommUIPanel closing && Singleton<UIManager>.Instance.GetCommonTopPanel() is CommUIPanel under)
        {
            closing.ChangePanel(under);
        }
        // The layer changes at once, so IsOpen is already false when the callbacks run.
        gameObject.layer = LayerMask.NameToLayer(GlobalEnum.CanvasType.DisUI.ToString());
        HidePanel(() =>
        {
            Tools.Notify(callBack);
            Tools.Notify(OnClosedNotify);
        });
    }

    /// <summary>
    /// 打开前：需要遮罩时把公共遮罩放到界面后面
    /// </summary>
    protected virtual void PreOpen()
    {
        if (m_Mask)
        {
            Singleton<UIManager>.Instance.SetMask(transform);
        }
    }

    /// <summary>
    /// 关闭前
    /// </summary>
    protected virtual void PreClose()
    {
    }

    /// <summary>
    /// Shows the panel at full scale as the last child of UIRoot, so it draws over the others.
    /// </summary>
    protected virtual void ShowPanel()
    {
        gameObject.SetActive(true);
        Tools.SetParent(transform, Singleton<UIManager>.Instance.GetRootByType(GlobalEnum.CanvasType.UI2D));
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Puts the panel back under DisUIRoot at zero scale and hides it, then calls finish.
    /// </summary>
    protected virtual void HidePanel(Action finish)
    {
        Tools.SetParent(transform, Singleton<UIManager>.Instance.GetRootByType(GlobalEnum.CanvasType.DisUI));
        transform.localScale = Vector3.zero;
        gameObject.SetActive(false);
        Tools.Notify(finish);
    }

    #endregion
}
