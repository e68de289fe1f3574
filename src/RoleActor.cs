/*
 * Keeps an actor's level, hp, speed, attack and crit. Each setter stores the value and raises
 * OnActorChangeNotify with the matching ParamsType. Setting Level calls InitParams, the hook
 * through which subclasses derive stats from roleTable. ChangeParams applies only the arguments
 * that differ from the sentinel. Changing the target raises OnCurTargetActorChangeNotify.
 */
using System;

public class RoleActor : Actor
{
    public Action<int> SkillEventNotify;
    public Action<Actor> OnCurTargetActorChangeNotify;

    protected BaseTable roleTable;

    /// <summary>
    /// This marks an argument as not given, so ChangeParams cannot set any stat to -10000.
    /// </summary>
    const int DEFAULTVALUE = -10000;

    /// <summary>
    /// 当前锁定目标（每种角色就默认锁定方向不一样，防御塔刚好相反）
    /// </summary>
    protected RoleActor m_CurTargetActor;
    protected RoleActor CurTargetActor
    {
        get { return m_CurTargetActor; }
        set
        {
            m_CurTargetActor = value;
            // The notification is sent on every assignment, including the same target or null.
            Tools.Notify(OnCurTargetActorChangeNotify, m_CurTargetActor);
        }
    }
    /// <summary>
    /// 当前角色攻击的间隔时间
    /// </summary>
    protected float m_AtkInternal = 0;
    public float AtkInternal
    {
        get { return m_AtkInternal; }
    }

    //角色等级
    protected int m_Level;
    public int Level
    {
        get
        {
            return m_Level;
        }
        protected set
        {
            m_Level = value;
            // InitParams runs before the Level notification, so listeners already see the stats
            // derived for the new level.
            InitParams(roleTable, value);
            Tools.Notify(OnActorChangeNotify, this, GlobalEnum.ParamsType.Level);
        }
    }

    //角色血量
    protected int m_Hp;
    public int Hp
    {
        get
        {
            return m_Hp;
        }
        protected set
        {
            // At zero or below, the actor is removed from WordManager by Guid before the value is
            // stored and announced.
            if (value <= 0)
            {
                SingleDataMgr<WordManager>.Instance.DeleteActor(Guid);
            }
            m_Hp = value;
            Tools.Notify(OnActorChangeNotify, this, GlobalEnum.ParamsType.Hp);
        }
    }

    //角色移动速度
    protected float m_Speed;
    public float Speed
    {
        get
        {
            return m_Speed;
        }
        protected set
        {
            m_Speed = value;
            Tools.Notify(OnActorChangeNotify, this, GlobalEnum.ParamsType.Speed);
        }
    }

    //角色攻击
    protected int m_Atk;
    public int Atk
    {
        get
        {
            return m_Atk;
        }
        protected set
        {
            m_Atk = value;
            Tools.Notify(OnActorChangeNotify, this, GlobalEnum.ParamsType.Atk);
        }
    }

    //角色暴击
    protected int m_Crit;
    public int Crit
    {
        get
        {
            return m_Crit;
        }
        protected set
        {
            m_Crit = value;
            Tools.Notify(OnActorChangeNotify, this, GlobalEnum.ParamsType.Crit);
        }
    }

    protected RoleActor() { }
    public RoleActor(BaseTable table, int guid) : base(table, guid)
    {
        // roleTable takes the table the base constructor stored in m_BaseTable, and InitParams
        // receives it whenever Level is set.
        roleTable = m_BaseTable;
        Guid = guid;
    }

    protected virtual void InitParams(BaseTable roleTable, int level)
    {
    }

    /// <summary>
    /// 改变参数
    /// </summary>
    public virtual void ChangeParams(int level = DEFAULTVALUE, int hp = DEFAULTVALUE, int speed = DEFAULTVALUE, int crit = DEFAULTVALUE, int atk = DEFAULTVALUE)
    {
        if (level != DEFAULTVALUE)
        {
            Level = level;
        }
        if (hp != DEFAULTVALUE)
        {
            Hp = hp;
            // Hp is stored first, so any world removal happens before the Resurgence hook, which
            // does nothing in this class.
            if (Hp <= 0)
            {
                Resurgence(); //复活
            }
        }
        if (speed != DEFAULTVALUE)
        {
            Speed = speed;
        }
        if (crit != DEFAULTVALUE)
        {
            Crit = crit;
        }
        if (atk != DEFAULTVALUE)
        {
            Atk = atk;
        }
    }

    public virtual void Dead()
    {
        // Dead goes through the Hp setter, so removal and notification still happen, but unlike
        // ChangeParams it does not call Resurgence.
        Hp = 0;
    }

    public void NotifySkillEvent(int num)
    {
        Tools.Notify(SkillEventNotify, num);
    }

    public virtual void Resurgence()
    {
    }

    public void SetTarget(Actor target)
    {
        // A target that is not a RoleActor becomes null through the as cast.
        CurTargetActor = target as RoleActor;
    }
}
