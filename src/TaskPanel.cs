/*
 * Task window with two tabs, daily and achievement. Start clones one row template per task from
 * TaskDataMgr's lists into each content holder and shows the daily view; after that the rows
 * follow their tasks on their own. PreOpen attaches the close and tab click handlers and PreClose
 * removes the same ones, so each opening adds them once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TaskPanel : CenterScaleOpenPanel
{

    [SerializeField]
    private UIButton m_CloseBtn;
    [SerializeField]
    private UIButton m_DailyTaskBtn;
    [SerializeField]
    private Transform m_DailySelectIcon;
    [SerializeField]
    private Transform m_DailyNoSelectIcon;

    [SerializeField]
    private UIButton m_AchieveTaskBtn;
    [SerializeField]
    private Transform m_AchieveSelectIcon;
    [SerializeField]
    private Transform m_AchieveNoSelectIcon;
    [SerializeField]
    private Transform m_DailyTaskView;
    [SerializeField]
    private Transform m_DailyTaskConent;
    [SerializeField]
    private Transform m_DailyTaskItem;
    [SerializeField]
    private Transform m_AchieveTaskView;
    [SerializeField]
    private Transform m_AchieveTaskConent;
    [SerializeField]
    private Transform m_AchieveTaskItem;

    protected override void Start()
    {
        base.Start();
        // Rows are built once, from the lists as they stand when Start runs; tasks added to the
        // lists later get no row.
        for (int i = 0; i < SingleDataMgr<TaskDataMgr>.Instance.DailyTaskList.Count; i++)
        {
            var obj = Instantiate(m_DailyTaskItem.gameObject, m_DailyTaskConent);
            // Unit scale is set after parenting so every row keeps the same size whatever the
            // template's scale.
            obj.transform.localScale = Vector3.one;
            // InitItem binds the row to the task object itself, so later progress shows without
            // rebuilding the row.
            obj.GetComponent<DailyTaskItem>().InitItem(SingleDataMgr<TaskDataMgr>.Instance.DailyTaskList[i]);
        }
        for (int i = 0; i < SingleDataMgr<TaskDataMgr>.Instance.AchieveTaskList.Count; i++)
        {
            var obj = Instantiate(m_AchieveTaskItem.gameObject, m_AchieveTaskConent);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<AchieveTaskItem>().InitItem(SingleDataMgr<TaskDataMgr>.Instance.AchieveTaskList[i]);
        }
        // Only the views are set here; the tab icons keep their scene state until a tab is
        // clicked.
        m_DailyTaskView.gameObject.SetActive(true);
        m_AchieveTaskView.gameObject.SetActive(false);
    }

    public override void InitData(object objet)
    {

    }

    protected override void InitPanel()
    {
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_DailyTaskBtn.gameObject, EventTriggerType.PointerClick, ShowDailyTask);
        UIEvent.AddListener(m_AchieveTaskBtn.gameObject, EventTriggerType.PointerClick, ShowAchieveTask);

    }

    protected override void PreClose()
    {
        base.PreClose();
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_DailyTaskBtn.gameObject, EventTriggerType.PointerClick, ShowDailyTask);
        UIEvent.RemoveListener(m_AchieveTaskBtn.gameObject, EventTriggerType.PointerClick, ShowAchieveTask);
    }

    private void ShowDailyTask(PointerEventData data)
    {
        // Each tab handler sets all six objects, so the two tabs always show opposite states.
        m_DailyTaskView.gameObject.SetActive(true);
        m_DailySelectIcon.gameObject.SetActive(true);
        m_DailyNoSelectIcon.gameObject.SetActive(false);
        m_AchieveTaskView.gameObject.SetActive(false);
        m_AchieveSelectIcon.gameObject.SetActive(false);
        m_AchieveNoSelectIcon.gameObject.SetActive(true);
    }

    private void ShowAchieveTask(PointerEventData data)
    {
        m_DailyTaskView.gameObject.SetActive(false);
        m_DailySelectIcon.gameObject.SetActive(false);
        m_DailyNoSelectIcon.gameObject.SetActive(true);
        m_AchieveTaskView.gameObject.SetActive(true);
        m_AchieveSelectIcon.gameObject.SetActive(true);
        m_AchieveNoSelectIcon.gameObject.SetActive(false);
    }
    private void ClosePanel(PointerEventData data)
    {
        // Closing runs PreClose, which detaches the click handlers added in PreOpen.
        Close();
    }
}
