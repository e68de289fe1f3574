/*
 * Sends Umeng analytics data from one singleton manager: Init starts the session, the level
 * methods report the start and finish of a level, and Event reports a named event. Game code
 * passes enum values, and the manager sends each value's member name as a string. Init is the only
 * method that passes the app key and channel id. The level and event methods pass only names.
 */
using UnityEngine;

//umeng联盟数据统计管理器
public class AD_Umeng_Manager : SingleDataMgr<AD_Umeng_Manager>
{
    //提供给安卓用的渠道ID
    public enum ChannelID
    {
        umeng,
    }

    //小游戏ID，抽奖卡牌
    private static readonly string APPKEY_PLAYSHIT = "YOUR_UMENG_APP_KEY";
    //大家来找龙
    private static readonly string APPKEY_PLAYDRAGON = "";

    private static readonly string CHANNELID = "umeng";


    public void Init()
    {
        // Uses the first app key and the CHANNELID string. The ChannelID enum is not read here.
        Umeng.Analytics.StartWithAppKeyAndChannelId(APPKEY_PLAYSHIT, CHANNELID);
    }

    #region 关卡
    public enum LevelID
    {
        Sweepstake,//门：打开抽奖模块
    }

    public void StartLevel(LevelID level)
    {
        // The level is reported by its member name, so LevelID.Sweepstake is sent as "Sweepstake".
        // FinishLevel builds its name the same way, so a start and a finish for the same LevelID
        // carry the same name.
        Umeng.GA.StartLevel(level.ToString());
    }

    public void FinishLevel(LevelID level)
    {
        Umeng.GA.FinishLevel(level.ToString());
    }
    #endregion


    #region 事件统计
    /// <summary>
    /// Only member names are sent, so the numbers in the member comments are labels, not enum
    /// values. Login is labelled 1 but has the value 2. Renaming a member changes the reported
    /// event id.
    /// </summary>
    public enum EventID
    {
        ViewAD,/*观看广告*/
        StartLevel, /*开始游戏*/
        Login,/*1.登录*/
        PlayOpeningAnimation,/*2.播放开场动画*/
        GuideSingleLottery,/*3.引导单抽*/
        GetDragon,/*4.获得镇魂星官（引导关闭后获得）*/
        SingleLottery,/*5.单抽*/
        PentaLottery,/*6.五连抽*/
        AccelerateHatchR,/*7.加速孵化（R）*/
        IgnoreHatchR,/*8.忽略孵化（R）*/
        AccelerateHatchSR,/*9.加速孵化（SR）*/
        IgnoreHatchSR,/*10.忽略孵化（SR）*/
        AccelerateHatchSSR,/*11.加速孵化（SSR）*/
        IgnoreHatchSSR,/*12.忽略孵化（SSR）*/
        AccelerateHatchUR,/*13.加速孵化（UR）*/
        IgnoreHatchUR,/*14.忽略孵化（UR）*/
        FullHatchR,/*15.完成孵化（R）*/
        FullHatchSR,/*16.完成孵化（SR）*/
        FullHatchSSR,/*17.完成孵化（SSR）*/
        FullHatchUR,/*18.完成孵化（UR）*/
        Unlock5thSlot,/*19.解锁镇魂星车第五个插槽*/
        Unlock8thSlot,/*20.解锁镇魂星车第八个插槽*/
        Achieve1stDailyTaskReward,/*21.通过完成日常任务，第一次领取宝箱（金色）*/
        Achieve8thDailyTaskReward,/*22.通过完成日常任务，第8次领取宝箱（金色）*/
        Achieve1stTypeAchievementReward,/*23.首次通过完成成就任务领取成就锦囊中的奖励*/
        Achieve6thTypeAchievementReward,/*24.第六次通过完成成就任务领取成就锦囊中的奖励*/
        SignIn1stDay,/*25.第1天登入签到（首次）*/
        SignIn3rdDay,/*26.第3天登入签到*/
        SignIn7thDay,/*27.第7天登入签到*/
        CloseShopPopup,/*28.关闭推送*/
        AchieveOfflineReward,/*29.达成离线奖励的上限（8小时）*/
        OperateR,/*30.使用IP:R*/
        OperateSR,/*31.使用IP:SR*/
        OperateSSR,/*32.使用IP:SSR*/
        OperateUR,/*33.使用IP:UR*/
        CheckR,/*34.查看站位中镇魂星格R*/
        CheckSR,/*35.查看站位中镇魂星格SR*/
        CheckSSR,/*36.查看站位中镇魂星格SSR*/
        CheckUR,/*37.查看站位中镇魂星格UR*/
        BeatBoss,/*38.打败龙后关卡*/
    }

    public void Event(EventID eventID)
    {
        // For example, EventID.PentaLottery is reported as the string "PentaLottery".
        Umeng.Analytics.Event(eventID.ToString());
    }

    #endregion

}
