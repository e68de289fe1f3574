/*
 * Carries a bag name, a reward list and a RewardAction callback that RewardBagPanel displays,
 * grants and fires; the callback is set separately from the constructor.
 */
using System.Collections.Generic;


public class RewardInfoData
{
    public System.Action RewardAction;
    private string m_RewardBagName;

    public string RewardBagName
    {
        get
        {
            return m_RewardBagName;
        }

        private set
        {
            m_RewardBagName = value;
        }
    }
    
    private List<RewardBagInfoData> m_RewardList = new List<RewardBagInfoData>();
    
    public List<RewardBagInfoData> RewardList
    {
        get
        {
            return m_RewardList;
        }

        private set
        {
            m_RewardList = value;
        }
    }
    public RewardInfoData(string _RewardBagName, List<RewardBagInfoData> _RewardList)
    {
        this.RewardBagName = _RewardBagName;
        // Keeps the caller's list reference rather than a copy, so later changes to that list show
        // up here.
        this.RewardList = _RewardList;
    }
}
