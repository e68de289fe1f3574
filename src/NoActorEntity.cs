/*
 * Entity without an actor. Its path overload records the pool path and, when given an entity,
 * attaches under it while keeping scale.
 */
using UnityEngine;
public class NoActorEntity : Entity
{
    public override void InitData(Actor actor, Transform parent, Vector3 position)
    {
   
    }

    public virtual void InitData(string path, Entity parent = null)
    {
        m_DestroyPath = path;
        if (parent != null)
            Tools.SetParentKeepScale(transform, parent.transform);
    }
}
