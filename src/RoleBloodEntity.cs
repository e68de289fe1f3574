/*
 * Health bar for role entities. InitData finds the fill image and level text in a fixed child
 * layout, shows the level and subscribes to the owner's facing, bag changes and game failure. Hp
 * changes scale the fill by Hp divided by InitHp. Zero Hp, the dragon going into the bag, or game
 * failure calls Dispose, which removes every subscription and returns the bar to the pool.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

public class RoleBloodEntity : BloodEntity
{
    private Transform m_ImageRoot;
    private TextMeshPro m_Level;
    private SortingGroup m_SGroup;
    private Entity entity;
    public GlobalEnum.EntityLayer SortingLayer
    {
        set
        {
            if (m_SGroup != null)
            {
                m_SGroup.sortingLayerName = value.ToString();
            }
        }
    }

    private void ShowLevel(int level)
    {
        if (m_Level != null)
        {
            m_Level.text = string.Format("Lv{0}", level);
        }
    }

    public virtual void UpdateDirect(float x)
    {
        Tools.SetLocalScaleX(this, x);
    }

    public override void InitData(Actor actor,Entity entity,string destroyPath, Vector3 localPos)
    {
        base.InitData(actor,entity, destroyPath, localPos);
        this.m_SGroup = transform.GetComponent<SortingGroup>();
        // Expects child 0 to hold the fill root at its child 0 and a TextMeshPro level label at
        // its child 1.
        m_ImageRoot = transform.GetChild(0).GetChild(0);
        m_Level = transform.GetChild(0).GetChild(1).GetComponent<TextMeshPro>();
        SortingLayer = GlobalEnum.EntityLayer.UI;
        if (m_ImageRoot)
        {
            // The fill is reset to full, because a pooled bar may still carry the scale from its
            // last use.
            m_ImageRoot.transform.localScale = Vector3.one;
        }

        RoleActor roleActor = actor as RoleActor;
        if (roleActor != null)
        {
            this.ShowLevel(roleActor.Level);
        }
        this.entity = entity;
        RoleEntity roleEntity = entity as RoleEntity;
        if (roleEntity != null)
        {
            roleEntity.OnDirectChangeNotify += UpdateDirect;
            // Matches the owner's current facing at once, before any direction change is notified.
            this.UpdateDirect(entity.LocalScale.x);
        }

        DragonEntity dragEntity = entity as DragonEntity;
        if (dragEntity != null)
        {
            dragEntity.OnDragonEntityBagChangeNotify += OnDragonEntityBagChange;
        }
        Singleton<BattleManager>.Instance.OnGameFailNotify += Dispose;
    }

    private void OnDragonEntityBagChange(DragonEntity dragonEntity)
    {
        // Only the move into the bag disposes the bar; the move out does not.
        if (dragonEntity.DragonActor.InBag)
        {
            this.Dispose();
        }
    }


    /// <summary>
    /// Unsubscribes from everything InitData subscribed to, then returns the bar to the pool.
    /// </summary>
    private  void Dispose()
    {
        Singleton<BattleManager>.Instance.OnGameFailNotify -= Dispose;
        if (BaseActor != null)
        {
            BaseActor.OnActorChangeNotify -= OnActorChange;
        }
        RoleEntity roleEntity = entity as RoleEntity;
        if (roleEntity != null)
        {
            roleEntity.OnDirectChangeNotify -= UpdateDirect;
        }

        DragonEntity dragEntity = entity as DragonEntity;
        if (dragEntity != null)
        {
            dragEntity.OnDragonEntityBagChangeNotify -= OnDragonEntityBagChange;
        }
        Singleton<PoolManager>.Instance.DisposeEntity(this);
    }

    protected override void Release()
    {
        m_Level = null;
        m_Level = null;
        m_SGroup = null;
        entity = null;
        base.Release();
    }

    protected override void OnActorHpChange(Actor actor)
    {
        base.OnActorHpChange(actor);
        MonsterActor monsterActor = actor as MonsterActor;
        // The monster branch returns, so the dragon branch runs only for non-monster actors.
        if (monsterActor!=null)
        {
            if (monsterActor.Hp <= 0)
            {
                this.Dispose();
            }
            else
            {
                // Dividing by 1.0f forces float division. For example, Hp 30 of InitHp 120 gives
                // an x scale of 0.25.
                m_ImageRoot.transform.localScale = new Vector3((monsterActor.Hp / 1.0f) / (monsterActor.InitHp / 1.0f), 1, 1);
            }
            return;
        }

        DragonActor dragonActor = actor as DragonActor;
        if (dragonActor != null)
        {
            if (dragonActor.Hp <= 0)
            {
                this.Dispose();
            }
            else
            {
                m_ImageRoot.transform.localScale = new Vector3((dragonActor.Hp / 1.0f) / (dragonActor.InitHp / 1.0f), 1, 1);
            }
        }
    }

    protected override void OnActorLevelChange(Actor actor)
    {
        base.OnActorLevelChange(actor);
        RoleActor roleActor = actor as RoleActor;
        if (roleActor != null)
        {
            this.ShowLevel(roleActor.Level);
        }
    }
}
