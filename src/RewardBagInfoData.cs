/// <summary>
/// Pairs one RewardTable row, fetched by id from TableManager in the constructor, with a quantity.
/// Every getter except RewardNum reads through to that row when called. RewardType casts the row's
/// Type to GlobalEnum.RewardType. RewardTypeId carries the row's TypeId, which RewardBagPanel uses
/// as the egg id when it grants dragon eggs.
/// </summary>
public class RewardBagInfoData
{
    private RewardTable rewardTable;

    public int RewardTypeId
    {
        get
        {
            return this.rewardTable.TypeId;
        }

        private set
        {
        }
    }

    public string RewardIconPath
    {
        get
        {
            return this.rewardTable.Path;
        }

        private set
        {
        }
    }

    public int RewardId
    {
        get
        {
            return this.rewardTable.Id;
        }

        private set
        {
        }
    }
    
    private int m_RewardNum;

    public int RewardNum
    {
        get
        {
            return m_RewardNum;
        }

        private set
        {
            m_RewardNum = value;
        }
    }

    public GlobalEnum.RewardType RewardType
    {
        get
        {
            return (GlobalEnum.RewardType)this.rewardTable.Type;
        }
    }

    public RewardBagInfoData(int _rewardId, int _num)
    {
        this.rewardTable = Singleton<TableManager>.Instance.GetTableById<RewardTable>(_rewardId);
        this.RewardNum = _num;
    }
}
