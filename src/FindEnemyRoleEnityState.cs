/*
 * Enemy-seeking state for a role entity. Every 0.3 s it asks the entity for the nearest enemy. A
 * new enemy becomes the target: the entity runs to it and subscribes to its
 * OnArrivedAdjustPosNotify event. Within GameConfig.DISTANCE it picks a stopping point, and on
 * reaching that point it switches to Atking. With no enemy found, it switches to Idle once it
 * reaches its last end position. The angle band index and the first-placement flag are static and
 * shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindEnemyRoleEnityState : RoleEntityStateBase
{
    /// <summary>
    /// Each OnEnter appends five values, but only indices 0 to 4 are read, and those always hold 5,
    /// 20, 35, 50 and 65 degrees.
    /// </summary>
    public List<int> RandomAngleRange = new List<int>();
    /// <summary>
    /// Static, so successive random placements across all entities cycle through bands 1, 2, 3, 4,
    /// 0 and so on.
    /// </summary>
    private static int m_CurAngleRangeIndex = 1;
    /// <summary>
    /// Set once this entity has picked its own stopping point near the target.
    /// </summary>
    private bool m_Adjust;
    private Vector3 m_EndPos = Vector3.zero;
    /// <summary>
    /// Static. The first SetNoTargetEndPos call after any instance's OnExit uses the given position
    /// exactly; later calls scatter around it.
    /// </summary>
    static bool m_HadSet;
    private RoleEntity m_Target;
    /// <summary>
    /// Set when a target's adjust event moved this entity to a random spot.
    /// </summary>
    private bool m_Respose;
    private float m_UpdateTime = 0.3f;
    private float m_PassedTime = 0;
    /// <summary>
    /// Result of the last search, kept between the 0.3 s searches.
    /// </summary>
    RoleEntity nearEnemy = null;


    public FindEnemyRoleEnityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.FindEnemy;
    }

    public override void OnEnter()
    {
        InitRangeAngle();
        m_RoleEntity.OnStartFindEnemy();
        // Starting the counter at the interval makes the first update search right away.
        m_PassedTime = m_UpdateTime;
    }

    public override void OnExit()
    {
        m_Adjust = false;
        m_Respose = false;
        m_EndPos = Vector3.zero;
        m_HadSet = false;
        UnRegisterTargetEvents();
        m_Target = null;
        m_RoleEntity.StopMove();
        nearEnemy = null;
    }

    void RegisterTargetEvents()
    {
        m_Target.OnArrivedAdjustPosNotify += OnArrivedAdjustPos;
    }

    void UnRegisterTargetEvents()
    {
        if (m_Target != null)
        {
            m_Target.OnArrivedAdjustPosNotify -= OnArrivedAdjustPos;
        }
    }

    public override void OnUpdate()
    {
        m_PassedTime += Time.deltaTime;
        if (m_PassedTime > m_UpdateTime)
        {
            m_PassedTime = 0;
            nearEnemy = m_RoleEntity?.FindEnemy();
        }
        if (nearEnemy== null)
        {
            UnRegisterTargetEvents();
            m_Target = null;
            // m_EndPos is Vector3.zero until a target or SetNoTargetEndPos sets it, so until then
            // this compares against the origin.
            if (Vector2.Distance(m_RoleEntity.Position, m_EndPos) <= 0.01f)
            {
                m_RoleEntity.ChangeState(GlobalEnum.RoleEntityState.Idle);
            }

            return;
        }

        // When the nearest enemy changes, the event subscription moves to the new one and both
        // flags reset, so the approach starts over.
        if (nearEnemy != m_Target)
        {
            UnRegisterTargetEvents();
            m_Target = nearEnemy;
            m_EndPos = m_Target.Position;
            m_RoleEntity.PlayAnim(GlobalEnum.AniState.Run, 1,null);
            m_RoleEntity.SetCurTarget(m_Target.RoleActor);
            m_RoleEntity.MoveToTarget(m_EndPos, true);
            RegisterTargetEvents();
            m_Respose = false;
            m_Adjust = false;
            if (Vector2.Distance(m_RoleEntity.Position, m_Target.Position) < GameConfig.DISTANCE)
            {
                JudgeAdJustPos();
            }
        }
        else
        {
            if (m_Respose || m_Adjust)
            {
                // While the target is also targeting this entity, the stopping point is recomputed
                // each frame from both current positions.
                if (m_Target && m_Target.CurTargetEntity== m_RoleEntity)
                {
                    m_EndPos = GetEndPosition(m_RoleEntity.Position, m_Target.Position);
                    m_RoleEntity.MoveToTarget(m_EndPos, false);
                    m_RoleEntity.OnArrivedAdjustPos();
                }
                
                if (Vector2.Distance(m_RoleEntity.Position, m_EndPos) <= 0.01f)
                {
                    m_RoleEntity.ChangeState(GlobalEnum.RoleEntityState.Atking);    
                }
            }
            else
            {
                if (m_Target == null)
                {
                    return;
                }
                JudgeAdJustPos();
            }

            
        }
    }

    void JudgeAdJustPos()
    {
        if (Vector2.Distance(m_RoleEntity.Position, m_Target.Position) < GameConfig.DISTANCE)
        {
            if (m_Target.CurTargetEntity == m_RoleEntity)
            {
                m_EndPos = GetEndPosition(m_RoleEntity.Position, m_Target.Position);
                m_RoleEntity.MoveToTarget(m_EndPos, false);
                m_RoleEntity.OnArrivedAdjustPos();
            }
            else
            {
                // The target is engaged elsewhere, so this entity picks a random spot around where
                // the target is heading (its EndPos).
                m_EndPos = GetRangeRandomEndPos(m_RoleEntity.Position, m_Target.EndPos);
                m_RoleEntity.MoveToTarget(m_EndPos, false);
                m_RoleEntity.OnArrivedAdjustPos();
            }

            m_Adjust = true;
        }
    }

    private void OnArrivedAdjustPos(RoleEntity entity)
    {
        // Ignored when the arriving entity is targeting this one, or when this one is dead.
        // Otherwise this entity moves to a random spot around the arriving entity's end position.
        if (entity.CurTargetEntity == m_RoleEntity || m_RoleEntity.curState == GlobalEnum.RoleEntityState.Died)
        {
            return;
        }

        m_EndPos = GetRangeRandomEndPos(m_RoleEntity.Position, entity.EndPos);
        m_RoleEntity.MoveToTarget(m_EndPos, false);
        m_Respose = true;
    }

    public void SetNoTargetEndPos(Vector3 pos)
    {
        m_RoleEntity.SetCurTarget(null);
        m_EndPos = !m_HadSet ? pos : GetRangeRandomEndPos(m_RoleEntity.Position,pos);
        m_RoleEntity.MoveToTarget(m_EndPos, false);
        m_Adjust = false;
        m_Respose = false;
        m_HadSet = true;
    }

    void InitRangeAngle()
    {
        int start = 5;
        int interval = 15;
        for (int i = 0; i < 5; i++)
        {
            RandomAngleRange.Add(start + interval * i);    
        }
        
    }

    Vector3 GetEndPosition(Vector3 selfPos,Vector3 endPos)
    {
        Vector3 pos = Vector3.zero;
        GlobalEnum.TargetDirect curDir = Tools.GetTargetDirect(selfPos, endPos);
        // Each axis uses half the gap. With self at (0,0) and target at (2,1), xInterval is 1 and
        // yInterval is 0.5. The LeftBottom case then gives x = 0 + (0.9 − 1) = −0.1 and y = −0.5.
        // A direction outside the four cases returns Vector3.zero, and z is always 0.
        float xInterval = Mathf.Abs(endPos.x - selfPos.x) / 2;
        float yInterval = Mathf.Abs(endPos.y - selfPos.y) / 2;
        float adjustNumber = 0.9f;
        switch (curDir)
        {
            case GlobalEnum.TargetDirect.LeftBottom:
                pos.x = selfPos.x + (adjustNumber - xInterval);
                pos.y =  selfPos.y - yInterval;
                break;
            case GlobalEnum.TargetDirect.LeftTop:
                pos.x = selfPos.x + (adjustNumber - xInterval);
                pos.y = selfPos.y +yInterval;
                break;
            case GlobalEnum.TargetDirect.RightBottom:
                pos.x = selfPos.x - (adjustNumber - xInterval);
                pos.y = selfPos.y -yInterval;
                break;
            case GlobalEnum.TargetDirect.RightTop:
                pos.x = selfPos.x - (adjustNumber - xInterval);
                pos.y = selfPos.y + yInterval;
                break;
        }

        return pos;
    }

    Vector3 GetRangeRandomEndPos(Vector3 selfPos, Vector3 endPos)
    {
        Vector3 pos = Vector3.zero;
        int angleIndex = RandomAngleRange[m_CurAngleRangeIndex];
        // Example: with angle 30 and radius 1, the offsets are x = sin 30° = 0.5 and y = cos 30° ≈
        // 0.866, so the angle is measured from the vertical axis. The direction is taken from
        // endPos to selfPos, the reverse of the order used in GetEndPosition.
        int angle = Tools.RandomInt(angleIndex, angleIndex + GameConfig.ANGLE_OFFSET);
        m_CurAngleRangeIndex++;
        m_CurAngleRangeIndex %= 5;
        float radius = Tools.RandomFloat( GameConfig.RANDOM_OFFSET,GameConfig.DISTANCE);
        GlobalEnum.TargetDirect curDir = Tools.GetTargetDirect(endPos, selfPos);
        float xInterval = radius * Mathf.Sin(Mathf.Deg2Rad * angle);
        float yInterval = radius * Mathf.Cos(Mathf.Deg2Rad * angle);
        switch (curDir)
        {
            case GlobalEnum.TargetDirect.LeftBottom:
                pos.x = endPos.x - xInterval;
                pos.y = endPos.y - yInterval;
                break;
            case GlobalEnum.TargetDirect.LeftTop:
                pos.x = endPos.x - xInterval;
                pos.y = endPos.y + yInterval;
                break;
            case GlobalEnum.TargetDirect.RightBottom:
                pos.x = endPos.x + xInterval;
                pos.y = endPos.y - yInterval;
                break;
            case GlobalEnum.TargetDirect.RightTop:
                pos.x =endPos.x + xInterval;
                pos.y = endPos.y + yInterval;
                break;
        }

        return pos;
    }
    
}
