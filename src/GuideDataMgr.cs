/*
 * Walks the guidance steps in the order TableManager returns the GuidanceTable rows. InitData
 * wraps each row in a GuideStepData and immediately advances to the first step. Each later
 * UpdateGuideStep call pops the next step from the front of the list, makes it current and
 * notifies OnChangeGuideNotify. Once the list is empty, it fires OnGuideFinishNotify instead and
 * leaves the last step current.
 */
using System.Collections.Generic;

public class GuideDataMgr : SingleDataMgr<GuideDataMgr>
{
    /// <summary>
    /// 引导状态，与Player.GuideState（int）直接比较：0 引导中
    /// </summary>
    public static class GuideState
    {
        public const int GuiderIng = 0;
    }

    public System.Action<GuideStepData> OnChangeGuideNotify;
    public System.Action OnGuideFinishNotify;

    private GuideStepData m_CurGuideStepData;

    private List<GuideStepData> GuideDataList = new List<GuideStepData>();

    /// <summary>
    /// Starts true so dragging is allowed before any step is set.
    /// </summary>
    private bool m_dragonCanToCard = true; 

    public bool dragonCanToCard
    {
        get { return m_dragonCanToCard; }
        private set { m_dragonCanToCard = value; }
    }

    /// <summary>
    /// 当前引导步骤数据
    /// </summary>
    public GuideStepData CurGuideStepData
    {
        get
        {
            return m_CurGuideStepData;
        }
        private set
        {
            m_CurGuideStepData = value;

            // Recomputed on every step change, so leaving step 21 re-enables the drag.
            if (CurGuideStepData.Id == 21)//第21步暂时禁止龙拖拽到卡牌上的行为
            {
                dragonCanToCard = false;
            }
            else//其他步骤可拖
            {
                dragonCanToCard = true;
            }
            Tools.Notify(OnChangeGuideNotify, value);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitData()
    {
        // Cleared first so that calling InitData again does not append a second copy of the steps.
        GuideDataList.Clear();
        List<GuidanceTable> tables = Singleton<TableManager>.Instance.GetTables<GuidanceTable>();
        for (int i = 0; i < tables.Count; i++)
        {
            GuideStepData data = new GuideStepData(tables[i]);
            GuideDataList.Add(data);
        }
        UpdateGuideStep();
    }

    /// <summary>
    /// 更新当前引导步骤
    /// </summary>
    public void UpdateGuideStep()
    {
        if (GuideDataList == null || GuideDataList.Count <= 0)
        {
            Tools.Notify(OnGuideFinishNotify);
            return;
        }

        CurGuideStepData = GuideDataList[0];
        GuideDataList.RemoveAt(0);
        UnityEngine.Debug.Log("引导步骤：" + CurGuideStepData.Id);
    }

}
