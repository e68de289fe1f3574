/*
 * Base for panels that show the shared player info bar at their top. One UIPlayerInfo is held in a
 * static field, loaded on first use and reparented under whichever panel opens next. PreOpen
 * attaches the bar and subscribes to the current player's coin and diamond events, and PreClose
 * removes those subscriptions. DestroyCommObj releases the shared bar so that the next open loads
 * it again.
 */
using UnityEngine;

public class CommUIPanel : UIBasePanel
{
    /// <summary>
    /// Because this field is static, every CommUIPanel subclass shares this one instance.
    /// </summary>
    private static UIPlayerInfo m_playerInfo;
    protected bool m_ShowPlayerHead;

    public override void InitData(object objet)
    {
    }

    protected override void InitPanel()
    {
    }

    #region 开关界面

    /// <summary>
    /// 开界面的回调函数
    /// </summary>
    protected override void PreOpen()
    {
        base.PreOpen();

        // ShowHead must run before InitCommUI, because InitCommUI reads m_ShowPlayerHead when it
        // sets up the bar.
        ShowHead();
        InitCommUI(transform);
        // Each += here must stay paired with the -= in PreClose. An open without a matching close
        // would add another handler.
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnCoinsChangeNotify += ChangeCoins;
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnDiamondsChangeNotify += ChangeDiamond;
    }

    protected override void PreClose()
    {
        base.PreClose();
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnCoinsChangeNotify -= ChangeCoins;
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnDiamondsChangeNotify -= ChangeDiamond;
    }

    #endregion

    /// <summary>
    /// 供子面板显示头部使用
    /// </summary>
    public virtual void ShowHead()
    {
        m_ShowPlayerHead = true;
    }

    /// <summary>
    /// 初始化公共UI
    /// </summary>
    public void InitCommUI(Transform tran = null)
    {
        // Loaded only once; later panels reuse the same instance until DestroyCommObj clears it.
        if (m_playerInfo == null)
        {
            m_playerInfo = ResourceMgr.GetManager(LoadType.Resource).Load<UIPlayerInfo>("Prefabs/UI/CommUIPanel/Player", AssetType.Prefab);
        }

        // The head visibility is applied first, then the bar is moved under tran and refreshed
        // from the current player data.
        m_playerInfo?.ShowHead(m_ShowPlayerHead);
        m_playerInfo?.Init(tran);
        m_playerInfo?.InitData();
    }

    protected void ChangeCoins(int coin)
    {
        m_playerInfo.SetCoinNum(coin);
    }

    protected void ChangeDiamond(int Diamond, bool add)
    {
        m_playerInfo.SetDiamondNum(Diamond);
    }

    /// <summary>
    /// 释放公共UI资源
    /// </summary>
    public static void DestroyCommObj()
    {
        if (m_playerInfo != null)
        {
            m_playerInfo.Release();
        }
        // The field is cleared after Release so that InitCommUI loads a new instance next time.
        m_playerInfo = null;
    }

    /// <summary>
    /// 金币终点位置
    /// </summary>
    public Vector3 GetGoldEndPos()
    {
        // Needs the bar to have been loaded by InitCommUI. Returns the world position of its gold
        // icon.
        return m_playerInfo.GoldTrans.position;
    }

    /// <summary>
    /// 金币动画
    /// </summary>
    public void PlayCoinAdd()
    {
        m_playerInfo.PlayCoinAdd();
    }

    /// <summary>
    /// 在切换面板的在新面板中调用相关函数
    /// </summary>
    public void ChangePanel(CommUIPanel parent)
    {
        // Acts on the given panel, not on this one: it reattaches the shared bar under parent
        // using parent's own head setting.
        parent.ShowHead();
        parent.InitCommUI(parent.transform);
    }
}
