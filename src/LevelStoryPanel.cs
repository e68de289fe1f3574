/*
 * Shows the queued story lines one at a time, with a speaker portrait on the left or the right. On
 * opening, the background dissolves in and the content scales up from zero, and only then is the
 * manager's CurStory drawn. PreOpen subscribes to the manager's change and end notifications and
 * PreClose removes them. Each line loads a Spine prefab under the chosen side's icon, plays its
 * idle animation, sets the text and schedules an automatic step after WaitPlayTime. A click
 * cancels that timer and steps at once. Each step destroys the current portrait before asking the
 * manager for the next line, and the end notification plays the opening in reverse and closes.
 */
using System.Diagnostics;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// 场景两边
/// </summary>
public class LevelStoryPanel : UIBasePanel
{
    [SerializeField] private ShaderDissolveEffect m_DissolveEffect;
    [SerializeField] private Image                m_Panel;
    [SerializeField] private GameObject           m_Conent;
    [SerializeField] private Transform            m_LeftIcon;
    [SerializeField] private Transform            m_RightIcon;
    [SerializeField] private TextMeshProUGUI      m_LeftTitleText;
    [SerializeField] private TextMeshProUGUI      m_RightTitleText;
    [SerializeField] private TextMeshProUGUI      m_InfoText;


    [SerializeField] private Transform m_ArrowParent;

    [SerializeField] private UIButton m_StepBtn;

    [SerializeField] private GameObject m_MysticMenObj;

    /// <summary>
    /// Durations in seconds of the background dissolve and the content scale tweens, used both when
    /// opening and when closing.
    /// </summary>
    public float m_PlayBgAnimTime      = 0.8f;
    public float m_PlayconentScaleTime = 0.5f;
    GameObject   m_DragonSpineObj;

    protected override void Start()
    {
        base.Start();
        // Hidden at start; RefreshPanel shows it only for the mystic line.
        m_MysticMenObj.SetActive(false);
        // The arrow is loaded once per panel instance and loops its Click animation for as long as
        // the panel lives.
        GameObject arrow = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/Arrow/Arrow"
                                                                                     , AssetType.Prefab);
        Tools.SetParent(arrow.transform, m_ArrowParent);
        arrow.transform.localScale = Vector3.one * 0.3f;
        PlaySpineObjAnim(arrow, GlobalEnum.UiAniState.Click, 1);
    }

    /// <summary> 界面传入的参数 由界面自己解析数据 </summary>
    /// <param name="objet"> 界面参数 </param>
    public override void InitData(object objet)
    {
    }

    /// <summary> 初始化 </summary>
    protected override void InitPanel()
    {
        m_Mask = true;
    }

    /// <summary> 打开前 </summary>
    protected override void PreOpen()
    {
        base.PreOpen();
        // Content starts at zero scale so it can grow in after the dissolve.
        m_Conent.transform.localScale = Vector3.zero;
        m_DissolveEffect.StartUiDissolve(m_Panel.material, m_PlayBgAnimTime, () =>
        {
            m_Conent.transform.DOScale(Vector3.one, m_PlayconentScaleTime).OnComplete(() =>
            {
                // The first line is drawn only after both animations finish, so its automatic
                // timer also starts from then.
                RefreshPanel(LevelStoryDataMgr.Instance.CurStory);
            });
        });
        // Added with +=, so ClosePanel runs next to the callback that PlayStory assigned.
        LevelStoryDataMgr.Instance.OnPlayStoryEndNotify += ClosePanel;
        LevelStoryDataMgr.Instance.OnChangeStoryNotify += RefreshPanel;
        UIEvent.AddListener(m_StepBtn.gameObject, UIEvent.PointerClick, ClickUpdateStoryStep);
    }

    /// <summary> 关闭前 </summary>
    protected override void PreClose()
    {
        base.PreClose();
        // Unsubscribing keeps a closed panel from redrawing during a later story.
        LevelStoryDataMgr.Instance.OnPlayStoryEndNotify -= ClosePanel;
        LevelStoryDataMgr.Instance.OnChangeStoryNotify -= RefreshPanel;
        UIEvent.RemoveListener(m_StepBtn.gameObject, UIEvent.PointerClick, ClickUpdateStoryStep);
    }

    private void RefreshPanel(StoryData storyData)
    {
        RectTransform rightRec = m_RightIcon.GetComponent<RectTransform>();
        RectTransform leftRec  = m_LeftIcon.GetComponent<RectTransform>();
        // Both icons are reset to a base height of 197 before each line so the ±40 shift below
        // does not pile up over lines; the mystic figure is hidden until its own line shows it.
        rightRec.anchoredPosition = new Vector2(rightRec.anchoredPosition.x, 197f);
        leftRec.anchoredPosition  = new Vector2(leftRec.anchoredPosition.x, 197f);
        m_MysticMenObj.SetActive(false);

        // LiftRight 0 puts the speaker on the left and 1 on the right; other values change neither
        // side.
        switch (storyData.LiftRight)
        {
            case 0:
                m_LeftTitleText.text = storyData.Name;
                m_DragonSpineObj     = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(storyData.SpinePath
                                                                                                , AssetType.Prefab);
                Tools.SetParent(m_DragonSpineObj.transform, m_LeftIcon);
                m_LeftIcon.gameObject.SetActive(true);
                m_RightIcon.gameObject.SetActive(false);
                m_LeftTitleText.gameObject.SetActive(true);
                m_RightTitleText.gameObject.SetActive(false);
                break;
            case 1:
                m_RightTitleText.text = storyData.Name;
                // The mystic line shows a fixed scene object instead of loading a prefab, so
                // m_DragonSpineObj is not assigned for it.
                if (storyData.StoryId == LevelStoryDataMgr.MysticMenId)
                {
                    m_MysticMenObj.SetActive(true);
                }
                else
                {
                    m_DragonSpineObj = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(storyData.SpinePath
                                                                                                , AssetType.Prefab);
                    Tools.SetParent(m_DragonSpineObj.transform, m_RightIcon);
                }

                m_LeftIcon.gameObject.SetActive(false);
                m_RightIcon.gameObject.SetActive(true);
                m_LeftTitleText.gameObject.SetActive(false);
                m_RightTitleText.gameObject.SetActive(true);
                break;
        }

        // Mirroring, sizing and the height shift apply only to loaded portraits, not to the mystic
        // object.
        if (storyData.StoryId != LevelStoryDataMgr.MysticMenId)
        {
            m_DragonSpineObj.transform.localScale = new Vector3(m_DragonSpineObj.transform.localScale.x * storyData.LocalScaleX,
                                                                m_DragonSpineObj.transform.localScale.y,
                                                                m_DragonSpineObj.transform.localScale.y);

            // Multiple scales the whole portrait; for example, 2 doubles it after the mirror sign
            // is applied.
            m_DragonSpineObj.transform.localScale *= storyData.Multiple;
            // From the 197 base height, Multiple 1 raises both icons to 237, and any other value
            // lowers them to 157.
            if (storyData.Multiple == 1)
            {
                rightRec.anchoredPosition = new Vector2(rightRec.anchoredPosition.x, rightRec.anchoredPosition.y + 40f);
                leftRec.anchoredPosition  = new Vector2(leftRec.anchoredPosition.x, leftRec.anchoredPosition.y + 40f);
            }
            else
            {
                rightRec.anchoredPosition = new Vector2(rightRec.anchoredPosition.x, rightRec.anchoredPosition.y - 40f);
                leftRec.anchoredPosition  = new Vector2(leftRec.anchoredPosition.x, leftRec.anchoredPosition.y - 40f);
            }
        }

        // PlaySpineObjAnim returns without doing anything when the object is null.
        PlaySpineObjAnim(m_DragonSpineObj, GlobalEnum.UiAniState.Idle, 1);

        m_InfoText.text = storyData.Info;
        // Each drawn line schedules its own automatic step.
        WaitTimeUpdateStep();
    }

    private void ClickUpdateStoryStep(PointerEventData data)
    {
        // Removing the pending timer first keeps a clicked line from being stepped a second time
        // when the timer fires.
        Singleton<TimeMgr>.Instance.RemoveTask(UpdateStoryStep);
        UpdateStoryStep();
    }

    private void WaitTimeUpdateStep()
    {
        Singleton<TimeMgr>.Instance.AddTask(LevelStoryDataMgr.Instance.WaitPlayTime, false, UpdateStoryStep, false);
    }

    private void UpdateStoryStep()
    {
        // The previous portrait is destroyed before the next line loads, so only one stays under
        // the icons.
        if (m_DragonSpineObj != null)
        {
            Destroy(m_DragonSpineObj);
        }

        LevelStoryDataMgr.Instance.UpdateStoryStep();
    }


    private void ClosePanel()
    {
        // The reverse of the opening: content shrinks, then the background dissolves out, and only
        // then does the panel close.
        m_Conent.transform.DOScale(Vector3.zero, m_PlayconentScaleTime).OnComplete(() =>
        {
            m_DissolveEffect.StopDissolve(m_Panel.material, m_PlayBgAnimTime, () => { Close(); });
        });
    }

    /// <summary>
    /// The loop argument is an int, and only 1 makes the animation loop.
    /// </summary>
    private void PlaySpineObjAnim(GameObject spineObj, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        if (spineObj == null)
        {
            return;
        }

        SkeletonGraphic go = spineObj.GetComponent<SkeletonGraphic>();
        PlayUiSpineAnim(go, state, loop, callBack);
    }

    private void PlayUiSpineAnim(SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0,
                                 System.Action   callBack = null)
    {
        // Plays on track 0 the animation named after the enum value; Spine raises Complete at the
        // end of each loop of a looping animation, so callBack can run more than once.
        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1).Complete += a => Tools.Notify(callBack);
    }
}
