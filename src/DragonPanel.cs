/*
 * Shows one dragon's stats and animation in a panel and lets the player spend diamonds on it.
 * InitData picks the dragon by id from the bag data. PreOpen fills the texts, loads the card and
 * Spine model, and hooks the buttons and the dragon's change event; PreClose removes those hooks.
 * DragonUpLevel charges diamonds, plays the effects and calls the bag manager, and OnActorChange
 * refreshes the level and cost texts whenever the dragon reports a Level change.
 */
using System;
using UnityEngine;
using Spine.Unity;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 龙详细面板
/// </summary>
public class DragonPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private UIButton m_UpLevelBtn;

    [SerializeField]
    private TextMeshProUGUI m_SubDiamondNum;

    [SerializeField]
    private UIButton m_CloseBtn;

    [SerializeField]
    private UIButton m_OkBtn;

    [SerializeField]
    private TextMeshProUGUI m_DragonName; //龙的名字

    [SerializeField]
    private Transform m_DragonSpineParent; //龙spine的父物体

    [SerializeField]
    private Image m_DragonCard; //龙的图片

    [SerializeField]
    private TextMeshProUGUI m_DragonLevel; //龙的等级

    [SerializeField]
    private TextMeshProUGUI m_DragonRace; //龙的种族

    [SerializeField]
    private TextMeshProUGUI m_DragonHP; //龙的生命值

    [SerializeField]
    private TextMeshProUGUI m_DragonAttack; //龙的攻击力

    [SerializeField]
    private TextMeshProUGUI m_DragonCrit; //龙的幸运（暴击）

    [SerializeField]
    private TextMeshProUGUI m_DragonSkill; //龙的技能

    [SerializeField]
    private TextMeshProUGUI m_DragonDescribe; //龙的描述

    [SerializeField]
    private Image m_ImageFoot; //龙的脚部类型图片

    [SerializeField]
    private TextMeshProUGUI m_TextDragonJob; //龙的脚部类型文本

    [SerializeField]
    private Transform m_LevelSpineParent; //等级spine的父物体

    [SerializeField]
    private Transform m_UpLevelSpineParent; //升级spine的父物体

    GameObject m_DragonLevelSpine; //等级提示动画
    GameObject m_DragonUpLevelSpine; //升级动画

    GameObject m_DragonSpine; //龙Spine

    DragonActor m_DragonActor;

    /// <summary>
    /// Only an int argument sets m_DragonActor; any other argument keeps the previous dragon.
    /// PreOpen dereferences it, so an int id must have been passed before the panel first opens.
    /// </summary>
    public override void InitData(object objet)
    {
        if (objet is int)
        {
            int id = (int)objet;
            m_DragonActor = SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(id);
        }
    }

    protected override void InitPanel()
    {
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        m_DragonName.text = m_DragonActor.Name;
        m_DragonLevel.text = m_DragonActor.Level.ToString();
        m_DragonRace.text = m_DragonActor.RaceName;
        // Shows current over initial health, for example Hp 80 and InitHp 100 give "80/100".
        m_DragonHP.text = m_DragonActor.Hp + "/" + m_DragonActor.InitHp;
        m_DragonAttack.text = m_DragonActor.Atk.ToString();
        m_DragonCrit.text = m_DragonActor.Crit.ToString();
        // The skill text comes from the SkillTable row whose id is the dragon's SkillId, not from
        // the actor itself.
        SkillTable skillTable = Singleton<TableManager>.Instance.GetTableById<SkillTable>(m_DragonActor.SkillId);
        m_DragonSkill.text = "技    能:   " + skillTable.Describe;
        m_DragonDescribe.text = m_DragonActor.Describe;
        m_SubDiamondNum.text = m_DragonActor.UpDiamond.ToString();
        SetDragonImage();

        // Sends one event per rarity each time the panel opens; types outside the four listed
        // cases send nothing.
        switch (m_DragonActor.Type)
        {
            case GlobalEnum.DragonType.R:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.CheckR);
                break;
            case GlobalEnum.DragonType.SR:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.CheckSR);
                break;
            case GlobalEnum.DragonType.SSR:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.CheckSSR);
                break;
            case GlobalEnum.DragonType.UR:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.CheckUR);
                break;
            default:
                break;
        }
        // These subscriptions are paired with the removals in PreClose; without them, each
        // reopening would add another copy of every handler.
        m_DragonActor.OnActorChangeNotify += OnActorChange;
        UIEvent.AddListener(m_UpLevelBtn.gameObject, EventTriggerType.PointerClick, DragonUpLevel);
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
    }

    void SetDragonImage()
    {
        m_DragonCard.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_DragonActor.ImgBox, AssetType.Atlas);
        PlayDragonAnim(GlobalEnum.UiAniState.Idle, 1);

        //==设置脚部图片
        bool flag = !m_DragonActor.ImgFoot.Equals("null");
        m_ImageFoot.gameObject.SetActive(flag);
        if (flag)
        {
            m_ImageFoot.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_DragonActor.ImgFoot, AssetType.Atlas);
        }
        //当前称号
        m_TextDragonJob.text = m_DragonActor.RaceName;
    }

    protected override void PreClose()
    {
        base.PreClose();
        m_DragonActor.OnActorChangeNotify -= OnActorChange;
        UIEvent.RemoveListener(m_UpLevelBtn.gameObject, EventTriggerType.PointerClick, DragonUpLevel);
        UIEvent.RemoveListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
    }

    //退出界面
    void ClosePanel(PointerEventData data)
    {
        Close(null);
        if (m_DragonUpLevelSpine != null) GameObject.Destroy(m_DragonUpLevelSpine);
        if (m_DragonSpine != null) GameObject.Destroy(m_DragonSpine);
    }

    //升级按钮回调
    void DragonUpLevel(PointerEventData data)
    {
        // When diamonds are short, for example 50 held against an UpDiamond of 80, the shop opens
        // and nothing is spent or played.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.Diamonds < m_DragonActor.UpDiamond)
        {
            Singleton<UIManager>.Instance.GetPanel<ShopPanel>().Open(null);
            return;
        }
        SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(-m_DragonActor.UpDiamond);
        // The up-level effect plays once and hides itself on completion, while the dragon plays
        // Skill_Attack once and then returns to looping Idle.
        PlayDragonUpLevelAnim(GlobalEnum.UiAniState.Idle, 0, () => { m_DragonUpLevelSpine.gameObject.SetActive(false); });
        PlayDragonAnim(GlobalEnum.UiAniState.Skill_Attack, 0, () => { PlayDragonAnim(GlobalEnum.UiAniState.Idle, 1); });
        SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(m_DragonActor.Id);
    }

    //播放龙的动画
    void PlayDragonAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        // The model is loaded and parented only while m_DragonSpine is null, so later calls reuse
        // the same object and just switch its animation.
        if (m_DragonSpine == null)
        {
            m_DragonSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(m_DragonActor.UiPath, AssetType.Prefab);
            Tools.SetParent(m_DragonSpine.transform, m_DragonSpineParent);
        }
        SkeletonGraphic skeletonGraphic = m_DragonSpine.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    //播放等级提示动效
    void PlayDragonLevelAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        if (m_DragonLevelSpine == null)
        {
            m_DragonLevelSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/44002/44002", AssetType.Prefab);
            Tools.SetParent(m_DragonLevelSpine.transform, m_LevelSpineParent);
        }
        m_DragonLevelSpine.gameObject.SetActive(true);
        SkeletonGraphic skeletonGraphic = m_DragonLevelSpine.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop, callBack);
    }
    //播放升级动效
    void PlayDragonUpLevelAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        if (m_DragonUpLevelSpine == null)
        {
            m_DragonUpLevelSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/44002/44002", AssetType.Prefab);
            Tools.SetParent(m_DragonUpLevelSpine.transform, m_UpLevelSpineParent);
        }
        // Reactivated on each call because the completion callback set in DragonUpLevel hides it
        // after every play.
        m_DragonUpLevelSpine.gameObject.SetActive(true);
        SkeletonGraphic skeletonGraphic = m_DragonUpLevelSpine.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    void PlayAnim(SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        // Turning off raycastTarget keeps the Spine graphic from catching pointer events meant for
        // the buttons beneath it.
        skeletonGraphic.raycastTarget = false;
        // The enum name is used as the animation name, so each UiAniState member must match an
        // animation in the skeleton. A loop value of 1 loops and any other value plays once, and
        // each call attaches a new Complete handler to the returned track entry.
        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1).Complete += _entry =>
        {
            Tools.Notify(callBack);
        };
    }

    void OnActorChange(Actor actor, GlobalEnum.ParamsType paramsType)
    {
        // Only a Level change refreshes the texts, re-reading both the level and the UpDiamond
        // cost from the actor; other parameter types are ignored.
        if (paramsType == GlobalEnum.ParamsType.Level)
        {
            m_DragonLevel.text = m_DragonActor.Level.ToString();
            m_SubDiamondNum.text = m_DragonActor.UpDiamond.ToString();
        }
    }
}
