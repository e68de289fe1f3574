/*
 * Keeps the UI roots, a registry mapping panel types to prefab paths, a cache of loaded panels and
 * a stack of open panels. GetPanel loads a panel on first request and parks it hidden on the DisUI
 * layer with zero scale. IsOpen treats any other layer as open. The stack methods act only on the
 * top entry. The static collections are created in Awake, so GetPanel and the stack methods
 * require Awake to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// UI管理需要统一管理
/// </summary>

public class UIManager : Singleton<UIManager>
{

    [SerializeField] private Camera m_UICamera;
    /// <summary>
    /// A single shared mask image that SetMask moves between parents.
    /// </summary>
    [SerializeField] private Image m_Mask;
    [SerializeField] private Material m_GayMaterial;


    private Transform m_2DUIRoot;
    private Transform m_DisUIRoot;
    public string Secret;

    public Image Mask
    {
        get { return m_Mask; }
    }

    public Material GrayMaterial
    {
        get { return m_GayMaterial; }
    }


    //UI窗口，栈便于检测UI层级
    private static Stack<UIBasePanel> m_BasePanels;
    private static Dictionary<Type, string> m_PanelPaths;
    /// <summary>
    /// One cached instance per panel type, filled lazily by GetPanel.
    /// </summary>
    private static Dictionary<Type, UIBasePanel> m_PanelDics;



    private void Awake()
    {

        // Both roots are new objects parented under the manager, so they share its lifetime.
        m_2DUIRoot = new GameObject("UIRoot").transform;
        m_DisUIRoot = new GameObject("DisUIRoot").transform;
        Tools.SetParentKeepScale(m_2DUIRoot, transform);
        Tools.SetParentKeepScale(m_DisUIRoot, transform);

        // Awake recreates the static collections, so a second Awake discards any panels already
        // cached or stacked.
        m_BasePanels = new Stack<UIBasePanel>();
        m_PanelPaths = new Dictionary<Type, string>();
        m_PanelDics = new Dictionary<Type, UIBasePanel>();
        // Dictionary.Add throws on a duplicate key, so each panel type can be registered only
        // once, although two types may point into the same prefab folder.
        InitPanelPath();
    }

    //ui面板路径
    private void InitPanelPath()
    {
        //测试文本
        m_PanelPaths.Add(typeof(TipPanel), "Prefabs/UI/TipPanel/TipPanel");
        //遮罩
        m_PanelPaths.Add(typeof(MaskPanel), "Prefabs/UI/MaskPanel/MaskPanel");
        //预留给金币减少动画飞向商城，看广告最后得到奖励
        m_PanelPaths.Add(typeof(CoinsTweenPanel), "Prefabs/UI/CoinsTweenPanel/CoinsTweenPanel");
        //主菜单
        m_PanelPaths.Add(typeof(MainPanel), "Prefabs/UI/MainPanel/MainPanel");
        //投降界面
        m_PanelPaths.Add(typeof(SettingPanel), "Prefabs/UI/SettingPanel/SettingPanel");
        //签到界面
        m_PanelPaths.Add(typeof(SignInPanel), "Prefabs/UI/SignInPanel/SignInPanel");
        //商店界面
        m_PanelPaths.Add(typeof(ShopPanel), "Prefabs/UI/ShopPanel/ShopPanel");
        //领取奖励界面
        m_PanelPaths.Add(typeof(GetRewardPanel), "Prefabs/UI/GetRewardPanel/GetRewardPanel");
        //购买提示界面
        m_PanelPaths.Add(typeof(BuyingTipsPanel), "Prefabs/UI/BuyingTipsPanel/BuyingTipsPanel");
        //任务界面
        m_PanelPaths.Add(typeof(TaskPanel), "Prefabs/UI/TaskPanel/TaskPanel");
        //转盘界面
        m_PanelPaths.Add(typeof(TurntablePanel), "Prefabs/UI/TurntablePanel/TurntablePanel");
        //扭蛋界面
        m_PanelPaths.Add(typeof(EggbeaterPanel), "Prefabs/UI/EggbeaterPanel/EggbeaterPanel");
        //孵蛋界面
        m_PanelPaths.Add(typeof(HatchPanel), "Prefabs/UI/HatchPanel/HatchPanel");
        //龙界面
        m_PanelPaths.Add(typeof(DragonPanel), "Prefabs/UI/DragonPanel/DragonPanel");
        //玩家经验变化界面
        m_PanelPaths.Add(typeof(ChangePlayerExpPanel), "Prefabs/UI/ChangePlayerExpPanel/ChangePlayerExpPanel");
        //玩家信息界面
        m_PanelPaths.Add(typeof(PlayerInfoPanel), "Prefabs/UI/PlayerInfoPanel/PlayerInfoPanel");
        //广告界面
        m_PanelPaths.Add(typeof(RewardAdPanel), "Prefabs/UI/RewardAdPanel/RewardAdPanel");
        //转盘冷却看广告界面
        m_PanelPaths.Add(typeof(AdLuckyDrawPanel), "Prefabs/UI/AdLuckyDrawPanel/AdLuckyDrawPanel");
        //飞行动画界面
        m_PanelPaths.Add(typeof(FlyPanel), "Prefabs/UI/FlyPanel/FlyPanel");
        //引导界面
        m_PanelPaths.Add(typeof(GuidePanel), "Prefabs/UI/GuidePanel/GuidePanel");
        //奖励包界面
        m_PanelPaths.Add(typeof(RewardBagPanel), "Prefabs/UI/RewardBagPanel/RewardBagPanel");
        //黄金计划界面
        m_PanelPaths.Add(typeof(GoldStrategistPanel), "Prefabs/UI/GoldStrategistPanel/GoldStrategistPanel");
        //局内层级界面
        m_PanelPaths.Add(typeof(BattleLevelPanel), "Prefabs/UI/BattleLevelPanel/BattleLevelPanel");
        //关卡故事单独界面
        m_PanelPaths.Add(typeof(LevelStoryPanel), "Prefabs/UI/LevelStoryPanel/LevelStoryPanel");
        //孵蛋孵出一只龙的界面
        m_PanelPaths.Add(typeof(EggToDragonPanel), "Prefabs/UI/EggToDragonPanel/EggToDragonPanel");
        //得到龙的界面
        m_PanelPaths.Add(typeof(GetDragonPanel), "Prefabs/UI/GetDragonPanel/GetDragonPanel");
        //得到宠物蛋龙的界面
        m_PanelPaths.Add(typeof(GetPoleDragonPanel), "Prefabs/UI/GetDragonPanel/GetPoleDragonPanel");
        //排名界面
        m_PanelPaths.Add(typeof(RankingListPanel), "Prefabs/UI/RankingListPanel/RankingListPanel");
        //排名奖励界面
        m_PanelPaths.Add(typeof(RankRewardPanel), "Prefabs/UI/RankRewardPanel/RankRewardPanel");
        //龙图鉴界面
        m_PanelPaths.Add(typeof(DragonBookPanel), "Prefabs/UI/DragonBookPanel/DragonBookPanel");
    }

    /// <summary> 通过面板类型，获得一个面板脚本  </summary>
    public T GetPanel<T>() where T : UnityEngine.Object
    {
        // A cache hit returns the same instance on every call.
        if (m_PanelDics.ContainsKey(typeof(T)))
        {
            return m_PanelDics[typeof(T)] as T;
        }

        else if (m_PanelPaths.ContainsKey(typeof(T)))
        {
            // The loaded object is cast to UIBasePanel, so the following lines work only when T is
            // a panel type.
            UIBasePanel panel = ResourceMgr.GetManager(LoadType.Resource).Load<T>(m_PanelPaths[typeof(T)], AssetType.Prefab) as UIBasePanel;
            // The DisUI layer marks the panel as closed for IsOpen.
            panel.gameObject.layer = LayerMask.NameToLayer(GlobalEnum.CanvasType.DisUI.ToString());
            // Zero scale keeps the panel invisible even after something activates it.
            panel.transform.localScale = Vector3.zero;
            panel.gameObject.SetActive(false);
            m_PanelDics.Add(typeof(T), panel);
            return panel as T;
        }

        // Unregistered types give null, which callers such as TipPanel.ShowInfo dereference
        // directly.
        Debug.LogWarning("This Panel Not Init ：" + typeof(T));
        return null;
    }

    #region 管理栈的操作
    // 压栈
    public void PushPanel(UIBasePanel panel)
    {
        //--防止连续点击导致多次压入栈
        if (m_BasePanels.Count == 0)
        {
            m_BasePanels.Push(panel);
            return;
        }

        // Only the top is compared, so pushing A, B, A leaves A in the stack twice.
        if (m_BasePanels.Peek() != panel)
        {
            m_BasePanels.Push(panel);
        }
    }

    // 出栈
    public void PopPanel(UIBasePanel panel)
    {
        // A panel that is not on top is left in place, so closing panels out of order leaves
        // entries behind.
        if (m_BasePanels.Count > 0 && m_BasePanels.Peek() == panel)
        {
            m_BasePanels.Pop();
        }
    }

    //获取栈顶
    public UIBasePanel GetTopPanel()
    {
        if (m_BasePanels.Count > 0)
        {
            return m_BasePanels.Peek();
        }
        return null;
    }

    public void ClearPanel()
    {
        // Every entry is popped, but Close runs only for panels whose IsClose is true.
        while (m_BasePanels.Count > 0)
        {
            var item = m_BasePanels.Pop();
            if (item.IsClose)
            {
                item.Close();
            }
        }
    }

    #endregion
    /// <summary> 判断是否打开 </summary>
    public bool IsOpen(UIBasePanel panel)
    {
        return panel.gameObject.layer != LayerMask.NameToLayer(GlobalEnum.CanvasType.DisUI.ToString());
    }

    //获取对应父类型，然后对其实例化
    public Transform GetRootByType(GlobalEnum.CanvasType type)
    {
        switch (type)
        {
            case GlobalEnum.CanvasType.UI2D:
                return m_2DUIRoot;
            case GlobalEnum.CanvasType.DisUI:
                return m_DisUIRoot.transform;
        }
        // Unknown canvas types fall back to the 2D root.
        return m_2DUIRoot;
    }

    public void SetMask(Transform parent)
    {
        Tools.SetParent(Mask.transform, parent);
        // Being the first sibling draws the mask behind the parent's other children.
        Mask.transform.SetAsFirstSibling();
        Mask.rectTransform.anchorMin = Vector2.zero;
        // Full anchors with zero sizeDelta stretch the mask over the whole parent.
        Mask.rectTransform.anchorMax = Vector2.one;
        Mask.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        Mask.rectTransform.sizeDelta = Vector2.zero;
    }

    public int GetPanelIndex()
    {
        // The next display index is one above the stack depth; for example, two open panels give
        // 3.
        return 1 + m_BasePanels.Count;
    }

    public CommUIPanel GetCommonTopPanel()
    {
        // Stack enumeration runs from top to bottom, so the topmost CommUIPanel is returned.
        foreach (var item in m_BasePanels)
        {
            if ((item as CommUIPanel) != null)
            {
                return item as CommUIPanel;
            }
        }
        return null;
    }

    public Camera GetCamera()
    {
        return m_UICamera;
    }

    [SerializeField] private GameObject m_GlobalMask;
    public void ActiveEvent(bool active)
    {
        // Toggles the global mask object.
        m_GlobalMask.SetActive(active);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // CommUIPanel cleanup runs after the base singleton teardown.
        CommUIPanel.DestroyCommObj();
    }
}
