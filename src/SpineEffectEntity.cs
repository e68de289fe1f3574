/*
 * Spine effect placed either under an entity, following that entity's transform changes, or at a
 * fixed world position under the battle effect root. Release removes the follow subscription
 * before the base release.
 */
using UnityEngine;

/// <summary>
/// Spine特效实体类
/// </summary>
public class SpineEffectEntity : EffectEntity
{
    protected Entity m_Parent;
    public override void InitData(string path, Entity entity = null)
    {
        base.InitData(path, entity);
        InitSpine();
        SortingLayer = UnityEngine.SortingLayer.NameToID(GlobalEnum.EntityLayer.Effect.ToString()) ;
        // Without an entity, the effect is attached under the battle effect root.
        Tools.SetParentKeepScale(transform, entity == null ? Singleton<BattleManager>.Instance.EffectRoot : entity.transform);
        if (entity != null)
        {
            entity.OnTransformChangeNotify += OnTransformChange;
            m_Parent = entity;
        }
    }

    public void InitData(string path,Vector3 worldPos)
    {
        base.InitData(path);
        InitSpine();
        SortingLayer = UnityEngine.SortingLayer.NameToID(GlobalEnum.EntityLayer.Effect.ToString());
        Tools.SetParentKeepScale(transform, Singleton<BattleManager>.Instance.EffectRoot);
        // This overload subscribes to nothing, so the effect stays at worldPos.
        Position = worldPos;
    }

    protected virtual void OnTransformChange(Entity entity)
    {
        Position = entity.Position;
    }

    protected override void Release()
    {
        if (m_Parent)
        {
            m_Parent.OnTransformChangeNotify -= OnTransformChange;
        }
        base.Release();
    }
}
