/// <summary>
/// 全局公用Enum
/// </summary>
public class GlobalEnum
{
    /// <summary>
    /// 动画状态
    /// </summary>
    public enum AniState
    {
        Idle = 0,
        Run = 1,
        Idle_Young_Shine = 2,
        Idle_Young = 3,
        Attack=  4,
        Attack2 = 5,
        Explode = 6,
        Hit = 7,
        Die = 8,
        Interact = 9,
        SkillHit_Wind = 10,
        Wander = 11,
        /// <summary>
        /// Members from Fly onward take implicit values, Fly 12 through UpIdle 17. Inserting a
        /// member before them shifts those values.
        /// </summary>
        Fly,
        Fail,
        Skill_Attack,
        Click,
        Show,
        UpIdle
    }

    public enum BattleState
    {
        /// <summary>
        /// LevelStart, Fail and End follow as 2, 3 and 4. No member is 0, so default(BattleState)
        /// matches none of them.
        /// </summary>
        victory = 1,
        LevelStart,
        Fail,
        End
    }

    public enum Layer
    {
        /// <summary>
        /// These numbers differ from CanvasType, where UI2D is 0 and DisUI is 1. Do not cast one
        /// enum to the other.
        /// </summary>
        Default = 0,
        UI2D = 1,
        DisUI = 2,
        Cannon =3,
        Drag =4,
        Role =5,
    }

    public enum EntityLayer
    {
        /// <summary>
        /// No explicit values here: None is 0 and TopUI is 13. Reordering members renumbers
        /// everything after the change.
        /// </summary>
        None,
        Default,
        BackGround,
        Shadow,
        OnBackGround,
        Mask,
        Monster,
        ButtleDown,
        Cannon,
        CannonDragging,
        ButtleUp,
        Effect,
        UI,
        TopUI
    }

    /// <summary>
    /// 怪物类型
    /// </summary>
    public enum MonsterType
    {
        /// <summary>
        /// 普通怪
        /// </summary>
        Normal = 1,

        /// <summary>
        /// boss
        /// </summary>
        Boss,
    }

    /// <summary>
    /// 实体状态
    /// </summary>
    public enum EntityState
    {
        None = 0,
        Running = 1,
        Atking = 2,
        Hit = 3,
        Died = 4,
        /// <summary>
        /// Implicitly 5, one past Died.
        /// </summary>
        Dragging
    }

    /// <summary>
    /// 角色实体状态
    /// </summary>
    public enum RoleEntityState
    {
        Idle = 0,
        Dragging = 1,
        FindEnemy = 2,
        Reset = 3,
        Atking = 4,
        Died = 5,
        Freeze = 6,
        Empty = 7,
        Wait = 8
    }

    public enum GameState
    {
        Defeat = 0,
        Victory = 1,
        ATk = 2,
        Waitting = 3,
        ComeBack = 4
    }

    public enum DebugColor
    {
        Normal = 0,
        Red = 1,
        Yellow = 2,
        Green = 3,
    }

    public enum HatchGridState
    {
        /// <summary>
        /// The values are the slot state codes HatchGridData keeps: Seize 1, Unlock 0, Lock -1.
        /// </summary>
        Seize = 1,
        Unlock = 0,
        Lock = -1
    }

    public enum TaskState
    {
        InProgress = 0,
        TaskFinish = 1,
        RewardReceived = 2
    }

    /// <summary>
    /// 数字方向
    /// </summary>
    public enum NumberDir
    {
        Right = 0,
        Left = 1
    }

    /// <summary>
    /// 面板类型
    /// </summary>
    public enum CanvasType
    {
        /// <summary>
        /// UI2D is 0 and DisUI is 1, unlike the Layer enum above.
        /// </summary>
        UI2D,
        DisUI,
    }

    /// <summary>
    /// 数字类型
    /// </summary>
    public enum NumberType
    {
        One = 1,
        Two = 2,
        Three = 3
    }

    public enum DisappearType
    {
        Die,
        Combine,
        SpecialCombine,
        SkillDie
    }

    /// <summary>
    /// spine事件类型
    /// </summary>
    public enum SpineEvent
    {
        /// <summary>
        /// 没有事件信息
        /// </summary>
        None = 0,

        /// <summary>
        /// 攻击事件
        /// </summary>
        Attack_Event = 1,

        /// <summary>
        /// 技能事件
        /// </summary>
        Skill_Event = 2,

        /// <summary>
        /// 碰撞事件
        /// </summary>
        Hit_Event = 3,

        /// <summary>
        /// 其他碰撞事件
        /// </summary>
        Other_Hit_Event = 4,

        /// <summary>
        /// Spine event values run 0 to 5 with no gaps.
        /// </summary>
        OpenPanel_Event=5,
    }

    /// <summary>
    /// spinebone的节点附近名字
    /// </summary>
    public enum SpineBoneName
    {
        TopAnchor = 0
    }

    /// <summary>
    /// 峰峦的类型
    /// </summary>
    public enum CannonType
    {
        Normal = 1,
        /// <summary>
        /// Flash, Light and Echo follow Normal as 2, 3 and 4.
        /// </summary>
        Flash,
        Light,
        Echo
    }

    /// <summary>
    /// 角色类型
    /// </summary>
    public enum DragonType
    {
        R = 1,
        /// <summary>
        /// SR, SSR and UR are 2, 3 and 4. No member is 0.
        /// </summary>
        SR,
        SSR,
        UR
    }

    /// <summary>
    /// 边界类型
    /// </summary>
    public enum BoundaryType
    {
        Left = 0,
        /// <summary>
        /// Right, Top and Bottom are 1, 2 and 3.
        /// </summary>
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// 数据参数类型
    /// </summary>
    public enum ParamsType
    {
        Hp = 0,
        /// <summary>
        /// Atk through MoveToSlot take 1 to 7 in the order written.
        /// </summary>
        Atk,
        Level,
        Crit,
        Speed,
        GridIndex,
        InBag,
        MoveToSlot
    }

    /// <summary>
    /// 种族
    /// </summary>
    public enum RaceType
    {
        //金属龙
        Meet = 98001,
        //植物龙
        Vegetables,
        //水果龙
        Fruit,
        //五谷龙
        Rice,
        //面食龙
        Noodles
    }
    
    /// <summary>
    /// 技能作用类型
    /// </summary>
    public enum SkillAffectType
    {
        /// <summary>
        /// 自他
        /// </summary>
        Self =0,
        /// <summary>
        /// 敌方
        /// </summary>
        Enemy = 1,
        /// <summary>
        /// 我方
        /// </summary>
        Friend =2,
    }
    
    /// <summary>
    /// 奖励类型
    /// </summary>
    public enum RewardType
    {
        /// <summary>
        /// 钻石
        /// </summary>
        Diamond =1,
        /// <summary>
        /// 金币
        /// </summary>
        Coin =2,
        /// <summary>
        /// 龙蛋
        /// </summary>
        DragonEgg =3,
        /// <summary>
        /// 龙
        /// </summary>
        Dragon = 4,
    }

    /// <summary>
    /// 遮罩类型
    /// </summary>
    public enum MaskType
    {
        Circle = 0,
        /// <summary>
        /// Rect is 1.
        /// </summary>
        Rect,
        /// <summary>
        /// The round mask the code draws (MaskPanel, MaskEvent), so the same value as Circle.
        /// </summary>
        Sector = Circle,
    }

    public enum UiAniState
    {
        Idle = 0,
        GetReward = 1,
        Loop = 2,
        Appear=3,
        Mature=4,
        SpeedUp=5,
        Click=6,
        Open=7,
        Skill_Attack=8
    }

    /// <summary>
    /// 方向
    /// </summary>
    public enum TargetDirect
    {
        /// <summary>
        /// 右上
        /// </summary>
        RightTop =0,
        /// <summary>
        /// 右下
        /// </summary>
        RightBottom=1,
        /// <summary>
        /// 左上
        /// </summary>
        LeftTop=2,
        /// <summary>
        /// 左下
        /// </summary>
        LeftBottom =3,
    }

    public enum DragonEggState
    {
        Default = 0,
        Hatch = 1,
        FinishHatch = 2
    }

    /// <summary>
    /// 新手引导状态，与Player.GuideState比较：0 引导中，1 已完成（FinishGuideState）
    /// Callers use both names for the running state.
    /// </summary>
    public enum GuideState
    {
        Running = 0,
        Started = Running,
    }

    /// <summary>
    /// 新手礼包领取状态，直接传给Player.ChangeGuideState(int)
    /// </summary>
    public static class GuideGiftGetState
    {
        /// <summary>
        /// 未领取：引导从头开始（GuideState 0）
        /// </summary>
        public const int NotReceived = 0;
    }

    /// <summary>
    /// 排名奖励领取状态（RankInfo.isReward：0 未领，1 已领）
    /// </summary>
    public enum RankReceiveState
    {
        UnReward = 0,
    }

    /// <summary>
    /// 日常任务类型（DailyTaskTable.DailyType）
    /// </summary>
    public enum DailyTaskTypeOne
    {
        /// <summary>
        /// 扭蛋次数
        /// </summary>
        NormalDrawCardCount = 1,
        /// <summary>
        /// 孵化次数
        /// </summary>
        FragmentsDrawCardCount = 2,
        /// <summary>
        /// 击败boss
        /// </summary>
        DefeatBoss = 3,
        /// <summary>
        /// 转盘次数
        /// </summary>
        RouletteCount = 4,
        /// <summary>
        /// 击败怪物
        /// </summary>
        DefeatMonsters = 5,
        /// <summary>
        /// 看视频次数
        /// </summary>
        VideoViewNumber = 6,
        /// <summary>
        /// 在线时长（DailyTaskItem 的 7）
        /// </summary>
        OnLine = 7,
        /// <summary>
        /// 消耗钻石
        /// </summary>
        ClickDiamondCompounded = 8,
    }

    /// <summary>
    /// 成就任务类型（AchieveTaskTable.TaskType，从1连续编号）
    /// </summary>
    public enum AchieveTaskTypeTwo
    {
        /// <summary>
        /// 玩家等级
        /// </summary>
        ReachRoleLevel = 1,
        /// <summary>
        /// 拥有UR龙的数量
        /// </summary>
        QuantityDifferentLevelDragon = 2,
        /// <summary>
        /// 挑战关卡
        /// </summary>
        ChallengeStages = 3,
        /// <summary>
        /// 扭蛋次数
        /// </summary>
        CompoundedGold = 4,
        /// <summary>
        /// 龙累计升级次数
        /// </summary>
        CumulativeDragonLevelUpgrades = 5,
        /// <summary>
        /// 已解锁的孵化格子数
        /// </summary>
        CompoundDragonNumber = 6,
    }

    /// <summary>
    /// 龙蛋品质，与EggData.Type（int）直接比较，值同DragonType
    /// </summary>
    public static class HatchCardType
    {
        public const int R = (int)DragonType.R;
        public const int SR = (int)DragonType.SR;
        public const int SSR = (int)DragonType.SSR;
        public const int UR = (int)DragonType.UR;
    }

    /// <summary>
    /// 龙蛋状态码（DragonEggData.State，见SetEggState）
    /// </summary>
    public enum EggDataState
    {
        FinishHatch = 2,
    }


}
