/// <summary>
/// 奖励类型
/// Compared with RewardTable.Type, so the values are those of GlobalEnum.RewardType.
/// </summary>
public enum EnumRewardType
{
    /// <summary>
    /// 钻石
    /// </summary>
    Diamond = (int)GlobalEnum.RewardType.Diamond,
    /// <summary>
    /// 金币
    /// </summary>
    Coin = (int)GlobalEnum.RewardType.Coin,
    /// <summary>
    /// 龙蛋
    /// </summary>
    Egg = (int)GlobalEnum.RewardType.DragonEgg,
    /// <summary>
    /// 龙
    /// </summary>
    Pet = (int)GlobalEnum.RewardType.Dragon,
}
