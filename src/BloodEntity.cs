/*
 * Base for health-bar entities: the actor-based overload stores the actor and pool path, attaches
 * the bar under its owner entity at a local offset and subscribes to the actor's change
 * notifications.
 */
using UnityEngine;

/// <summary>
/// 血条实体类
/// </summary>
public class BloodEntity : Entity
{
    public override void InitData(Actor actor, Transform parent, Vector3 position)
    {
       
    }

    public virtual void InitData(Actor actor,Entity parent,string destroyPath, Vector3 localPos)
    {
        BaseActor = actor;
        m_DestroyPath = destroyPath;
        Tools.SetParentKeepScale(transform, parent.transform);
        LocalPosition = localPos;
        // This subscription is the one that RoleBloodEntity.Dispose removes.
        BaseActor.OnActorChangeNotify += OnActorChange;

    }
}
