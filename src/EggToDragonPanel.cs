/*
 * Plays the egg-hatching spine animation for the egg handed to InitData and opens a dragon-result
 * panel when the animation raises a recognised spine event or the player skips. InitData must run
 * before opening, since the animation path comes from the stored egg and the data manager is set
 * up from it. PreOpen plays once and subscribes to the dragon-change notification so each newly
 * drawn dragon replays the animation; PreClose destroys the spine instance and removes both hooks.
 * Each play destroys the previous instance before loading a fresh one.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.EventSystems;

public class EggToDragonPanel : UIBasePanel
{
    [SerializeField] Transform m_Conent;
    [SerializeField] UIButton m_SkipBtn;

    private DragonEggData m_EggData;
    private GameObject m_EggToDragonSpine;

    private System.Action SpineEventCallBack;

    public override void InitData(object objet)
    {
        // Any other argument type leaves the previous egg and dragon data in place.
        if (objet is DragonEggData)
        {
            m_EggData = (DragonEggData)objet;
            SingleDataMgr<EggToDragonDataMgr>.Instance.InitData(m_EggData);
        }
    }

    protected override void InitPanel()
    {
        base.m_Mask = true;

    }

    protected override void PreOpen()
    {
        base.PreOpen();

        // Played before subscribing, so opening itself triggers a single play.
        AgainPlayDragonAnim();

        SingleDataMgr<EggToDragonDataMgr>.Instance.OnChangeDragonNotify += AgainPlayDragonAnim;
        UIEvent.AddListener(m_SkipBtn.gameObject, EventTriggerType.PointerClick, SkipAnim);
    }

    protected override void PreClose()
    {
        base.PreClose();
        if (m_EggToDragonSpine != null)
        {
            GameObject.Destroy(m_EggToDragonSpine);
        }
        SingleDataMgr<EggToDragonDataMgr>.Instance.OnChangeDragonNotify -= AgainPlayDragonAnim;
        UIEvent.RemoveListener(m_SkipBtn.gameObject, EventTriggerType.PointerClick, SkipAnim);
    }

    private void AgainPlayDragonAnim()
    {
        m_SkipBtn.gameObject.SetActive(true);
        // Rebuilt on each play and invoked by OnSpineEvent on any recognised spine event; it also
        // hides the skip button.
        SpineEventCallBack = () =>
           {
               // Compares with the text "null", not a null reference: that value selects
               // GetDragonPanel, anything else GetPoleDragonPanel.
               if (SingleDataMgr<EggToDragonDataMgr>.Instance.DollPath.Equals("null"))
               {
                   Singleton<UIManager>.Instance.GetPanel<GetDragonPanel>().Open();
               }
               else
               {
                   Singleton<UIManager>.Instance.GetPanel<GetPoleDragonPanel>().Open();
               }
               m_SkipBtn.gameObject.SetActive(false);
           };
        PlayEggToDragonAnim(m_EggData.GainDragonSpinePath, GlobalEnum.UiAniState.Click);
    }
    private void PlayEggToDragonAnim(string path, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        Singleton<AudioMgr>.Instance.Play(PathConfig.SHOWDRAGON);

        if (m_EggToDragonSpine != null)
        {
            GameObject.Destroy(m_EggToDragonSpine);
        }

        m_EggToDragonSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(path, AssetType.Prefab);
        Tools.SetParent(m_EggToDragonSpine.transform, m_Conent);

        var skeletonGraphic = m_EggToDragonSpine.GetComponent<SkeletonGraphic>();
        // Removing first keeps exactly one subscription even if the same component is hooked
        // twice.
        skeletonGraphic.AnimationState.Event -= OnTriggerEvent;
        skeletonGraphic.AnimationState.Event += OnTriggerEvent;
        PlayAnim(skeletonGraphic, state, loop, null);
    }

    private void PlayAnim(SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        // Stops the skeleton graphic from catching pointer raycasts.
        skeletonGraphic.raycastTarget = false;

        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1).Complete += a =>
        {
            callBack.Notify();
        };
    }

    public void OnTriggerEvent(TrackEntry trackentry, Spine.Event e)
    {
        // Event names that are not members of SpineEvent are ignored; the parsed value is not used
        // beyond the check.
        if (System.Enum.TryParse(e.Data.Name, out GlobalEnum.SpineEvent spineEvent))
        {
            OnSpineEvent(spineEvent);
        }
    }

    /// <summary>
    /// 收到事件回调
    /// </summary>
    /// <param name="spineEvent"></param>
    private void OnSpineEvent(GlobalEnum.SpineEvent spineEvent)
    {
        if (SpineEventCallBack != null)
        {
            SpineEventCallBack();
        }
    }
    private void SkipAnim(PointerEventData data)
    {
        // Makes the same panel choice as the event callback, but immediately and after removing
        // the animation.
        m_SkipBtn.gameObject.SetActive(false);
        if (m_EggToDragonSpine != null)
        {
            GameObject.Destroy(m_EggToDragonSpine);
        }

        if (SingleDataMgr<EggToDragonDataMgr>.Instance.DollPath.Equals("null"))
        {
            Singleton<UIManager>.Instance.GetPanel<GetDragonPanel>().Open();
        }
        else
        {
            Singleton<UIManager>.Instance.GetPanel<GetPoleDragonPanel>().Open();
        }

    }

}
