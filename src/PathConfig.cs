/// <summary>
/// 路劲配置
/// </summary>
public class PathConfig
{
    /// <summary>
    /// json配置文档路径
    /// </summary>
    public const string JSONCONFIG = "Jsons/";

    /// <summary>
    /// 怪物掉血路径
    /// </summary>
    public const string MONSTERBLOOD = "Prefabs/Game/MonsterBlood";
    /// <summary>
    /// 龙的掉血路径
    /// </summary>
    public const string DRAGONBLOOD = "Prefabs/Game/DragonBlood";
    /// <summary>
    /// 白色字体
    /// </summary>
    public const string NumberEntityNormal = "Prefabs/Game/NumberEntityNormal";

    /// <summary>
    /// 红色暴击字体
    /// </summary>
    public const string NumberEntityCrit = "Prefabs/Game/NumberEntityCrit";

    /// <summary>
    /// 游戏音效路径配置
    /// </summary>
    public const string AUDIOPATH = "Audios/";

    /// <summary>
    /// 新手表演动画路径
    /// </summary>
    public const string GUIDEICONANIMPATH= "Prefabs/Spine/UI/10100/10100";

    /// <summary>
    /// 新手表演箭头路径
    /// </summary>
    public const string GUIDEARROWANIMPATH = "Prefabs/Spine/UI/Arrow/Arrow";

    /// <summary>
    /// 新手表演动画路径
    /// </summary>
    public const string GUIDEHANDANIMPATH = "Prefabs/Spine/UI/Hand/Hand";

    /// <summary>
    /// 点击动画路径
    /// </summary>
    public const string CLICKSPINE = "Prefabs/Spine/UI/Click/Click";

    /// <summary>
    /// 公共玩家头像动画路径
    /// </summary>
    public const string COMMPLAYERPATH = "Prefabs/UI/CommUIPanel/Player";
    /// <summary>
    /// 扭蛋机灯光的动画路径
    /// </summary>
    public const string SPINELIGHT = "Prefabs/Spine/UI/EggbeaterLight/EggbeaterLight";
    /// <summary>
    /// 扭蛋机的动画路径
    /// </summary>
    public const string SPINEEGGBEATER= "Prefabs/Spine/UI/Eggbeater/Eggbeater";
    /// <summary>
    /// 孵蛋容器的动画路径
    /// </summary>
    public const string SPINEEGGHATCH= "Prefabs/Spine/UI/DragonEggHatch/DragonEggHatch";
    /// <summary>
    /// 升级播放的动画
    /// </summary>
    public const string UPDRAGONLEVELSPINE= "Prefabs/Spine/UI/44002/44002";

    #region 请求

    /// <summary>
    /// URL and PhoneUrl hold the same string, so choosing either reaches the same host. The
    /// endpoint constants below differ in form: some start with "/", some with "api/", some are
    /// bare names, and a few lack the trailing "/". Whatever joins them to a base must cope with
    /// each form. Being const, every value is copied into its users at compile time, so changing
    /// one needs a rebuild of everything that reads it.
    /// </summary>
    public const string URL = "https://api.game.example/wanlong/game/v1/user/";
    /// <summary>
    /// Identical to URL. Changing only one of the two makes the two request paths reach different
    /// hosts.
    /// </summary>
    public const string PhoneUrl = "https://api.game.example/wanlong/game/v1/user/";


    /// <summary>
    /// 正常登录
    /// </summary>
    public const string LOGIN = "api/user/login/index/";

    /// <summary>
    /// 游客登录
    /// </summary>
    public const string LOGINGUEST = "loginUserByImei/";

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public const string GETPLAYER = "userInfo/";
    /// <summary>
    /// 更新
    /// </summary>
    public const string UPDATEPLAYER = "updateUserInfo/";

    /// <summary>
    /// 获取到翻牌数据
    /// </summary>
    public const string GETGANERRAY = "api/user/Ganerray/get/";

    /// <summary>
    /// 更新翻牌数据
    /// </summary>
    public const string UPDATEGANERRAY = "api/user/Ganerray/set/";

    /// <summary>
    /// 获取金树信息
    /// </summary>
    public const string GETTREEINFOS = "api/user/TreeInfos/get/";
    /// <summary>
    /// 更新金树信息
    /// </summary>
    public const string UPDATETREEINFOS = "api/user/TreeInfos/set/";

    /// <summary>
    /// 更新峰峦信息
    /// </summary>
    public const string UPDATECANNON = "api/user/Cannon/set/";
    /// <summary>
    /// 获取峰峦信息
    /// </summary>
    public const string GETCANNON = "api/user/Cannon/get/";
    /// <summary>
    /// 检查热更版本
    /// </summary>
    public const string VERSION= "version";

    /// <summary>
    /// 获取签到数据
    /// </summary>
    public const string GETSIGNINDATA = "getSignInData/";
    /// <summary>
    /// 发送签到数据
    /// </summary>
    public const string SENDSIGNINDATA = "updateSignInData/";


    /// <summary>
    /// 玩家下线时间
    /// </summary>
    public const string PLAYERUNDERLINE = "api/user/Online/set";
    /// <summary>
    /// 玩家在线时长
    /// </summary>
    public const string PLAYERONLINETIME = "api/user/Online/get/";

    /// <summary>
    /// 任务初始化
    /// </summary>
    public const string INITTASK = "getTaskList/" ;
    
    /// <summary>
    /// 更新任务
    /// </summary>
    public const string UPDATETASK = "updateTaskInfo/";

    /// <summary>
    /// 获取转盘指引
    /// </summary>
    public const string INTURNTABLE = "getTurntableData/";
    /// <summary>
    /// 更新转盘信息
    /// </summary>
    public const string UPTURNTABLE = "updateTurntableData/";

    /// <summary>
    /// 获取礼包目录
    /// </summary>
    public const string GUNKING = "/api/bonus/Daily";

    /// <summary>
    /// 获取定时红包信息
    /// </summary>
    public const string DEFINITEHB = "/api/task/Timing/getHb/";
    /// <summary>
    /// 更新定时红包信息
    /// </summary>
    public const string UPDATEDEFINITEHB = "/api/task/Timing/setHb";


    /// <summary>
    /// 师徒体系
    /// </summary>
    public const string MENTORINGSYSTEM = "/api/withdraw/submit/disciple/";
    /// <summary>
    /// 更新师徒体系
    /// </summary>
    public const string UPDATEMENTORINGSYSTEM = "/api/withdraw/submit/setDisciple/";

    /// <summary>
    /// 获取提现数据
    /// </summary>
    public const string DRAWINGS = "api/withdraw/submit/getApplyInfo/";

    /// <summary>
    /// 更新领取单人提现
    /// </summary>
    public const string UPDRAWINGS = "api/withdraw/submit/applySingle/";

    /// <summary>
    /// 更新领取队员提现
    /// </summary>
    public const string APPLYDRAWINGS = "api/withdraw/submit/apply/";

    /// <summary>
    /// 获取商店数据
    /// </summary>
    public const string GETSHOPDATA = "getShopInfo/";
    /// <summary>
    /// 更新商店信息
    /// </summary>
    public const string UPDATESHOPDATA = "updateShopInfo/";


    /// <summary>
    /// 获取用户设置信息
    /// </summary>
    public const string GETSETTINGDATAS = "getUserSystemSetting/";
    /// <summary>
    /// 更新用户设置信息
    /// </summary>
    public const string UPDATESETTINGDATAS = "updateUserSystemSetting/";
    
    /// <summary>
    /// 获取龙背包数据
    /// </summary>
    public const string GETDRAGONDATAS = "getDragonData/";
    /// <summary>
    /// 更新龙背包数据
    /// </summary>
    public const string UPDATEDRAGONDATAS = "updateDragonData/";


    /// <summary>
    /// 获取孵蛋界面数据
    /// </summary>
    public const string GETHATCHDATA = "getHatchRoomDataInfo/";
    /// <summary>
    /// 发送孵蛋界面数据
    /// </summary>
    public const string SENDHATCHDATA = "updateHatchRoomDateInfo/";
    /// <summary>
    /// 获取孵蛋界面弹框数据
    /// </summary>
    public const string GETHATCHBAGDATA = "getBagDataInfo/";
    /// <summary>
    /// 发送孵蛋界面弹框数据
    /// </summary>
    public const string SENDHATCHBAGDATA = "updateBagDataInfo/";

    /// <summary>
    /// 获取扭蛋抽奖信息
    /// </summary>
    public const string GETEGGBEATERDATA = "getEggbeaterData/";
    /// <summary>
    /// 更新扭蛋抽奖信息
    /// </summary>
    public const string SETEGGBEATERDATA = "updateEGGbeaterData/";
    /// <summary>
    /// 获取玩家奖池信息
    /// </summary>
    public const string GETREWARDBAG = "getUserRewardBagInfo/";
    /// <summary>
    /// 更新玩家奖池信息
    /// </summary>
    public const string SETREWARDBAG = "updateUserRewardBagInfo/";
    /// <summary>
    /// 获取剧情信息
    /// </summary>
    public const string GETSTORY= "getStoryData/";
    /// <summary>
    /// 更新剧情信息
    /// </summary>
    public const string SETSTORY = "updateStoryData/";

    /// <summary>
    /// 获取昨天排名
    /// </summary>
    public const string GETYESTERDAYRANK = "getYesterdayRankListInfos/";
    /// <summary>
    /// 获取当前排名
    /// </summary>
    public const string GETNOWRANK = "getNowRankingListInfos/";
    /// <summary>
    /// 获取自己的排名
    /// </summary>
    public const string  GETSELFRANK= "getRankInfo/";
    /// <summary>
    /// 更新自己的排名
    /// </summary>
    public const string UPDATESELFRANK = "updateRankInfo/";


    /// <summary>
    /// 测试接口
    /// </summary>
    public const string TESTAPI = "http://test.game.example/wanlong/game/v1/user/test";
    #endregion

    /// <summary>
    /// The ids in this group are not contiguous. 25108 does not appear between UPDRAGONLEVEL and
    /// GETREWARD. Adding an id here needs a value not already taken in the group.
    /// </summary>
    public const int HATCHPANEL = 25001;
    public const int BUTTONCLICK = 25101;
    public const int OUTPANEL = 25102;
    public const int ITEMDRAG = 25103;
    public const int EGGROCK = 25104;
    public const int SPEEDUPHATCH = 25105;
    public const int SHOWDRAGON = 25106;
    public const int UPDRAGONLEVEL = 25107;
    /// <summary>
    /// Follows UPDRAGONLEVEL (25107) with 25108 skipped.
    /// </summary>
    public const int GETREWARD = 25109;
    public const int FLYPROP = 25110;
    public const int EGGBEATERLUCKY = 25111;
    public const int EGGBEATERSHOWREWARD = 25112;
    public const int VICTORY = 25113;
    public const int LEVELFAILED = 25114;

    /// <summary>
    /// 39001 to 39007 run without gaps in the order written. Inserting a new id between them means
    /// renumbering the ones after it.
    /// </summary>
    public const int PLAYERINITLEVEL = 39001;
    public const int PLAYERINITEXP = 39002;
    public const int PLAYERINITCOIN = 39003;
    public const int PLAYERINITDIAMOND = 39004;
    public const int EGGBAG = 39005;
    public const int DRAGONBAG = 39006;
    public const int INITLEVEL = 39007;
}
