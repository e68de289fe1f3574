/*
 * Drives one hatching slot on the hatch screen. InitGrid stores a HatchGridData and switches the
 * slot between its locked, unlocked and occupied layouts, then wires button clicks and data
 * notifications. After that, the grid data is the state this view follows: state changes,
 * countdown ticks and a finished hatch all come back through the same handlers and redraw the
 * slot. Clicks open a purchase prompt to unlock the slot or skip the countdown, tap the egg to
 * shorten its countdown, or collect the hatched egg, which clears the slot's egg. Spine prefabs
 * and a placement particle effect are loaded on demand and parented under this grid.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HatchGrid : MonoBehaviour
{
    /// <summary>
    /// Tools.UIGray grays this background with true (in Lock) and restores it with false (in
    /// WaitLock, Unlock and Seize).
    /// </summary>
    [SerializeField]
    private Image m_GridBg;
    /// <summary>
    /// Unlock registers this grid here, so the room view can find unlocked grids under the pointer.
    /// </summary>
    [SerializeField]
    private HatchRoomView m_RoomView;
    /// <summary>
    /// The owning room; a confirmed unlock purchase asks it to advance its unlock index.
    /// </summary>
    [SerializeField]
    private HatchRoom m_Room;
    [SerializeField]
    private UIButton m_EggBtn;
    [SerializeField]
    private Transform m_EggShadow;

    [SerializeField]
    private Transform m_LockIcon;
    [SerializeField]
    private UIButton m_LockBtn;

    [SerializeField]
    private TextMeshProUGUI m_CountDownText;
    [SerializeField]
    private Transform m_FinishHatch;
    [SerializeField]
    private UIButton m_SpeedUpBtn;
    [SerializeField]
    private UIButton m_GetBtn;

    /// <summary>
    /// Public because HatchRoomView compares GridId values through it. It must be set by InitGrid
    /// before any other method here reads it.
    /// </summary>
    [HideInInspector]
    public HatchGridData m_GridData;

    /// <summary>
    /// Egg animation instance for the idle and speed-up states. It is created on the first
    /// PlayEggHatchSpineAnim call and reused afterwards.
    /// </summary>
    private GameObject m_DragonEggHatchSpine;
    /// <summary>
    /// Finished-hatch animation instance. PlayHatchFinishAnim creates it each time, and
    /// StopEggHatchFinish destroys it.
    /// </summary>
    private GameObject m_DragonEggHatchFinishSpine;

    private string m_EggHatchFinishSpinPath;

    /// <summary>
    /// Placement effect instance. It is loaded on the first SetGridSeize and reactivated on later
    /// ones, and a timer hides it after each play.
    /// </summary>
    private GameObject m_EggEffect;

    private ParticleSystem m_EggEffectParticleSystem;


    /// <summary>
    /// The data is assigned before ChangeItemState runs, because every layout method and
    /// RegisterEvents read m_GridData.
    /// </summary>
    public void InitGrid(HatchGridData gridData)
    {
        m_GridData = gridData;
        ChangeItemState(m_GridData.State);
    }

    /// <summary>
    /// Only clears the egg on the data; no layout is redrawn here.
    /// </summary>
    public void InitNullGrid()
    {
        m_GridData.SetEggDataIsNull();
    }

    public void ShowGrid()
    {
        gameObject.SetActive(true);
    }

    public void HideGrid()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the slot that is next in line to unlock: it shows the lock button and un-grays the
    /// background. HatchRoom.ShowGrid calls it for the grid at the room's unlock index.
    /// </summary>
    public void WaitLock()
    {
        m_LockBtn.gameObject.SetActive(true);
        Tools.UIGray(m_GridBg.transform, false);
    }

    /// <summary>
    /// Maps the int state to one of the three layouts. An unmatched value changes no visuals but
    /// still re-registers events. Because this is also the OnChangeGridStateNotify handler, a later
    /// state change on the data redraws the grid through here.
    /// </summary>
    private void ChangeItemState(int state)
    {
        switch (state)
        {
            case (int)GlobalEnum.HatchGridState.Lock:
                Lock();
                break;
            case (int)GlobalEnum.HatchGridState.Unlock:
                Unlock();
                break;
            case (int)GlobalEnum.HatchGridState.Seize:
                Seize();
                break;
        }

        RegisterEvents();
    }
    
    /// <summary>
    /// Hides every interactive element, shows the lock icon and grays the background. The lock
    /// button ends up hidden, so a locked slot only gets a clickable button once WaitLock shows it.
    /// </summary>
    private void Lock()
    {
        m_EggBtn.gameObject.SetActive(false);
        m_LockBtn.gameObject.SetActive(true);
        m_CountDownText.gameObject.SetActive(false);
        m_FinishHatch.gameObject.SetActive(false);
        m_SpeedUpBtn.gameObject.SetActive(false);
        m_GetBtn.gameObject.SetActive(false);
        m_LockIcon.gameObject.SetActive(true);
        m_EggShadow.gameObject.SetActive(false);
        m_LockBtn.gameObject.SetActive(false);
        Tools.UIGray(m_GridBg.transform, true);
    }

    /// <summary>
    /// Empty, usable slot: everything except the background is hidden, and the grid registers with
    /// the room view. AddUnlockGrid skips a GridId it already holds, so repeated Unlock calls add
    /// no duplicate entry.
    /// </summary>
    private void Unlock()
    {
        m_GridBg.gameObject.SetActive(true);
        Tools.UIGray(m_GridBg.transform, false);
        m_EggBtn.gameObject.SetActive(false);
        m_LockBtn.gameObject.SetActive(false);
        m_CountDownText.gameObject.SetActive(false);
        m_FinishHatch.gameObject.SetActive(false);
        m_SpeedUpBtn.gameObject.SetActive(false);
        m_GetBtn.gameObject.SetActive(false);
        m_LockIcon.gameObject.SetActive(false);
        m_RoomView.AddUnlockGrid(this);
        m_EggShadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Occupied slot: shows the egg sprite loaded from EggPath, the countdown and the speed-up
    /// button, then loops the Idle animation at time scale 1. If the egg data is already in the
    /// finished state, it switches straight to the finished layout.
    /// </summary>
    private void Seize()
    {
        Tools.UIGray(m_GridBg.transform, false);
        m_EggBtn.gameObject.SetActive(true);
        m_LockBtn.gameObject.SetActive(false);
        m_CountDownText.gameObject.SetActive(true);
        m_FinishHatch.gameObject.SetActive(false);
        m_SpeedUpBtn.gameObject.SetActive(true);
        m_GetBtn.gameObject.SetActive(false);
        m_LockIcon.gameObject.SetActive(false);
        m_EggShadow.gameObject.SetActive(true);
        m_EggBtn.GetComponent<Image>().sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_GridData.EggData.EggPath, AssetType.Atlas);
        m_EggBtn.GetComponent<Image>().enabled = true;
        // Writes the current countdown at once; later values arrive through
        // OnHatchCountDownNotify.
        ShowCountDown(m_GridData.EggData.HatchCountDown);
        PlayEggHatchSpineAnim(GlobalEnum.UiAniState.Idle, 1, 1);
        if (m_GridData.EggData.State == (int)GlobalEnum.EggDataState.FinishHatch)
        {
            FinishHatch();
        }

    }

    /// <summary>
    /// Also the OnFinishHatchNotify handler. It swaps the countdown and speed-up button for the
    /// finished marker and the collect button. StopEggHatchFinish re-enables the egg image and
    /// destroys any earlier finished animation, so it has to run before PlayHatchFinishAnim, which
    /// hides the image again.
    /// </summary>
    private void FinishHatch()
    {
        m_EggBtn.gameObject.SetActive(true);
        m_LockBtn.gameObject.SetActive(false);
        m_CountDownText.gameObject.SetActive(false);
        m_FinishHatch.gameObject.SetActive(true);
        m_SpeedUpBtn.gameObject.SetActive(false);
        m_GetBtn.gameObject.SetActive(true);
        m_EggBtn.GetComponent<Image>().sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_GridData.EggData.EggPath, AssetType.Atlas);
        m_EggBtn.GetComponent<Image>().enabled = false;
        StopEggHatchFinish();
        PlayHatchFinishAnim();
    }

    /// <summary>
    /// Each handler is removed before it is added, so repeated state changes don't stack duplicate
    /// handlers. Egg notifications are wired only during a call where EggData is non-null.
    /// </summary>
    private void RegisterEvents()
    {
        m_LockBtn.onClick.RemoveAllListeners();
        m_LockBtn.onClick.AddListener(ClickUnlockGrid);

        m_EggBtn.onClick.RemoveAllListeners();
        m_EggBtn.onClick.AddListener(ClickReduceCountDown);

        m_SpeedUpBtn.onClick.RemoveAllListeners();
        m_SpeedUpBtn.onClick.AddListener(ShowDiamondPanel);

        m_GetBtn.onClick.RemoveAllListeners();
        m_GetBtn.onClick.AddListener(ShowDragonDetails);

        m_GridData.OnChangeGridStateNotify -= ChangeItemState;
        m_GridData.OnChangeGridStateNotify += ChangeItemState;

        if (m_GridData.EggData != null)
        {
            m_GridData.EggData.OnHatchCountDownNotify -= ShowCountDown;
            m_GridData.EggData.OnFinishHatchNotify -= FinishHatch;
            m_GridData.EggData.OnHatchCountDownNotify += ShowCountDown;
            m_GridData.EggData.OnFinishHatchNotify += FinishHatch;
        }
    }

    /// <summary>
    /// Opens the shared purchase prompt at the grid's UnlockCost. Nothing changes unless the player
    /// confirms; on confirm, the data state becomes Unlock and the room advances its unlock index.
    /// </summary>
    private void ClickUnlockGrid()
    {
        BuyingTipsData buyingData = new BuyingTipsData(m_GridData.UnlockCost, "钻石", "解锁一个位置", () => 
        {
            m_GridData.SetState(GlobalEnum.HatchGridState.Unlock);
            m_Room.AddUnlockNum();
        });

        BuyingTipsPanel panel = Singleton<UIManager>.Instance.GetPanel<BuyingTipsPanel>();
        panel.InitData(buyingData);
        panel.Open(null);
    }

    /// <summary>
    /// Each tap removes 1 from the egg's countdown. It plays SpeedUp once at time scale 10 (loop
    /// defaults to 0, so it does not repeat), plays a sound, advances the guide step while the
    /// guide is running, and records an event chosen by card type. Types other than R, SR, SSR and
    /// UR record none.
    /// </summary>
    private void ClickReduceCountDown()
    {
        m_GridData.EggData.ReducedCountdown(1);
        PlayEggHatchSpineAnim(GlobalEnum.UiAniState.SpeedUp, 10);
        Singleton<AudioMgr>.Instance.Play((int)AudioClip_Enum.SpeedUpHatch, 1f, null);
        Singleton<UIManager>.Instance.GetPanel<HatchPanel>().UpdateGuideStep();
        switch (m_GridData.EggData.Type)
        {
            case GlobalEnum.HatchCardType.R:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.AccelerateHatchR);
                break;
            case GlobalEnum.HatchCardType.SR:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.AccelerateHatchSR);
                break;
            case GlobalEnum.HatchCardType.SSR:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.AccelerateHatchSSR);
                break;
            case GlobalEnum.HatchCardType.UR:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.AccelerateHatchUR);
                break;
        }
    }

    /// <summary>
    /// Closes the guide first, then opens the purchase prompt priced at the egg's DiamondTimes.
    /// Confirming hatches the egg at once and records an event by card type.
    /// </summary>
    private void ShowDiamondPanel()
    {
        Singleton<UIManager>.Instance.GetPanel<HatchPanel>().CloseGuidePanel();
        BuyingTipsPanel panel = Singleton<UIManager>.Instance.GetPanel<BuyingTipsPanel>();

        BuyingTipsData buyingData = new BuyingTipsData(m_GridData.EggData.DiamondTimes, "钻石", "消耗钻石立即孵化", () => 
        {
            m_GridData.EggData.IncubateImmediately();
            switch (m_GridData.EggData.Type)
            {
                case GlobalEnum.HatchCardType.R:
                    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.IgnoreHatchR);
                    break;
                case GlobalEnum.HatchCardType.SR:
                    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.IgnoreHatchSR);
                    break;
                case GlobalEnum.HatchCardType.SSR:
                    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.IgnoreHatchSSR);
                    break;
                case GlobalEnum.HatchCardType.UR:
                    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.IgnoreHatchUR);
                    break;
            }

        });
        // The open callback subscribes SetNum to OnChangeDiamondTimesNotify, so the shown price
        // tracks the egg's value while the prompt is up. This handler drops that subscription when
        // the prompt reports a click. Remove-then-add keeps a single copy of the handler.
        System.Action onClick = () => {
            m_GridData.EggData.OnChangeDiamondTimesNotify -= buyingData.SetNum;
        };
        buyingData.m_OnClickNotify -= onClick;
        buyingData.m_OnClickNotify += onClick;
        panel.InitData(buyingData);
        panel.Open(() => {
            m_GridData.EggData.OnChangeDiamondTimesNotify += buyingData.SetNum;
        });
    }

    /// <summary>
    /// Order matters here: the reveal panel receives the egg data before SetEggDataIsNull clears it
    /// from the grid. After that, the hatch counter goes up by one and an event is recorded.
    /// </summary>
    private void ShowDragonDetails()
    {
        Singleton<UIManager>.Instance.GetPanel<HatchPanel>().CloseGuidePanel();
        StopEggHatchFinish();
        EggToDragonPanel panel = Singleton<UIManager>.Instance.GetPanel<EggToDragonPanel>();
        panel.InitData(m_GridData.EggData);
        panel.Open(null);
        m_GridData.SetEggDataIsNull();
        SingleDataMgr<HatchDataMgr>.Instance.AddHatchNumber();
        SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.GetDragon);
    }

    /// <summary>
    /// OnHatchCountDownNotify handler; Tools.GetTime formats the value for display.
    /// </summary>
    private void ShowCountDown(int time)
    {
        m_CountDownText.text = Tools.GetTime(time);
    }

    /// <summary>
    /// Builds a new DragonEggData from the table row for eggId and places it in the grid data, then
    /// plays the placement effect. On the first call the effect is loaded and parented to this
    /// grid; later calls reactivate the same instance. Either way, a timer task hides it after the
    /// particle system's duration.
    /// </summary>
    public void SetGridSeize(int eggId)
    {
        DragonEggTable eggTable = Singleton<TableManager>.Instance.GetTableById<DragonEggTable>(eggId);
        m_GridData.AddDragonEggToGrid(new DragonEggData(eggTable));
        if (m_EggEffect == null)
        {
            m_EggEffect = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Effect/Light/HatchEffect", AssetType.Prefab);
            m_EggEffectParticleSystem = m_EggEffect.transform.GetComponent<ParticleSystem>();
            // The effect prefab can have its ParticleSystem on the root or on its first child. It
            // is parented to this grid in either case.
            if(m_EggEffectParticleSystem == null)
            {
                m_EggEffectParticleSystem = m_EggEffect.transform.GetChild(0).GetComponent<ParticleSystem>();
            }
            Tools.SetParent(m_EggEffect.transform, transform);
            m_EggEffectParticleSystem.Play();
            Singleton<TimeMgr>.Instance.AddTask(m_EggEffectParticleSystem.duration, false, () => {
                m_EggEffect.SetActive(false);
            }, false);
            return;
        }
        else
        {
            m_EggEffect.SetActive(true);
            m_EggEffectParticleSystem.Play();
            Singleton<TimeMgr>.Instance.AddTask(m_EggEffectParticleSystem.duration, false, () => {
                m_EggEffect.SetActive(false);
            }, false);
        }
    } 

    /// <summary>
    /// Hides the placement effect when the grid is disabled, so it is not left showing when the
    /// grid is enabled again.
    /// </summary>
    void OnDisable()
    {
        if(m_EggEffect != null)
        {
            m_EggEffect.SetActive(false);
        }
    }

    #region EggHatch
    /// <summary>
    /// Hides the egg image, plays a sound and loads the egg's finished animation under the egg
    /// button. Making it the first sibling draws it behind the button's other children. It plays
    /// Mature once now, and a timer task of HatchFinishTime calls PlayEggHatchFinishSpine again.
    /// </summary>
    private void PlayHatchFinishAnim()
    {
        m_EggBtn.GetComponent<Image>().enabled = false;
        Singleton<AudioMgr>.Instance.Play((int)AudioClip_Enum.EggRock, 1f, null);

        m_DragonEggHatchFinishSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(m_GridData.EggData.FinishEggSpinePath, AssetType.Prefab);
        Tools.SetParent(m_DragonEggHatchFinishSpine.transform, m_EggBtn.transform);
        m_DragonEggHatchFinishSpine.transform.SetAsFirstSibling();
        PlayEggHatchFinishSpine();

        Singleton<TimeMgr>.Instance.AddTask(m_GridData.EggData.HatchFinishTime, true, PlayEggHatchFinishSpine, false);
    }

    /// <summary>
    /// The timer task is removed before the instance is destroyed. The null check in
    /// PlayEggHatchFinishSpine also covers a call that lands after Destroy.
    /// </summary>
    private void StopEggHatchFinish()
    {
        Singleton<TimeMgr>.Instance.RemoveTask(PlayEggHatchFinishSpine);
        if (m_DragonEggHatchFinishSpine)
        {
            Destroy(m_DragonEggHatchFinishSpine);
        }
        m_EggBtn.GetComponent<Image>().enabled = true;
    }

    private void PlayEggHatchFinishSpine()
    {
        if (m_DragonEggHatchFinishSpine != null)
        {
            var skeletonGraphic = m_DragonEggHatchFinishSpine.GetComponent<Spine.Unity.SkeletonGraphic>();
            PlayAnim(skeletonGraphic, GlobalEnum.UiAniState.Mature);
        }
    }

    /// <summary>
    /// The first call loads the shared egg prefab under the egg button at zero position and unit
    /// scale; later calls reuse it. The time scale set here persists until the next call: after a
    /// speed-up at 10, for example, only Seize's Idle call returns it to 1.
    /// </summary>
    private void PlayEggHatchSpineAnim(GlobalEnum.UiAniState state, int _timeScale, int loop = 0, System.Action callBack = null)
    {
        if (m_DragonEggHatchSpine == null)
        {
            m_DragonEggHatchSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/DragonEggHatch/DragonEggHatch", AssetType.Prefab);
            m_DragonEggHatchSpine.transform.SetParent(m_EggBtn.transform);
            m_DragonEggHatchSpine.transform.localPosition = Vector3.zero;
            m_DragonEggHatchSpine.transform.localScale = Vector3.one;
        }

        var skeletonGraphic = m_DragonEggHatchSpine.GetComponent<Spine.Unity.SkeletonGraphic>();
        skeletonGraphic.timeScale = _timeScale;
        PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    /// <summary>
    /// Turning off the raycast target keeps the animation from blocking clicks on the egg button
    /// beneath it. Track 0 plays the animation named after the enum value, and it loops only when
    /// loop is exactly 1. The callback runs on every Complete, which for a looping animation means
    /// once per loop.
    /// </summary>
    private void PlayAnim(Spine.Unity.SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        skeletonGraphic.raycastTarget = false;
        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1).Complete += delegate
        {
            Tools.Notify(callBack);
        };
    }
    #endregion
}
