/*
 * Floating number view built on Entity that places a TextNumberFont and sets its sorting layer.
 * One InitData overload follows an Entity parent on the UI layer, copying the parent's x scale now
 * and whenever the parent raises OnTransformChangeNotify. The other overload parents under a plain
 * Transform on the TopUI layer. Release unsubscribes from the Entity parent.
 */
using UnityEngine;

public class NumberEntity : Entity
{
    protected Entity m_Parent;
    
    public TextNumberFont m_TextNumber;
    
    /// <summary>
    /// Hides Entity.SortingLayer. It maps the enum name to a sorting layer ID on the text component
    /// and does nothing if no TextNumberFont was found.
    /// </summary>
    public GlobalEnum.EntityLayer SortingLayer
    {
        set
        {
            if (m_TextNumber != null)
            {
                m_TextNumber.sortingLayerID = UnityEngine.SortingLayer.NameToID(value.ToString());
            }
        }
    }

    /// <summary>
    /// Empty, so the actor-based setup in Entity never runs for numbers.
    /// </summary>
    public override void InitData(Actor actor, Transform parent, Vector3 position)
    {
    }

    public virtual void InitData(Vector3 position, string path, Entity parent = null)
    {
        if (parent != null)
        {
            Tools.SetParentKeepScale(this.transform, parent.transform);
            parent.OnTransformChangeNotify += this.OnTransformChange;
            m_Parent = parent;
            // Copies the parent's x scale so the number mirrors along with the parent.
            Tools.SetLocalScaleX(this, parent.LocalScale.x);
        }

        m_TextNumber = this.GetComponent<TextNumberFont>();
        SortingLayer = GlobalEnum.EntityLayer.UI;
        LocalPosition = position;
        // The path is kept in m_DestroyPath, which DestroyPath returns.
        m_DestroyPath = path;
    }

    public virtual void InitData(Vector3 position,string path, Transform parent = null)
    {
        if (parent != null)
        {
            Tools.SetParentKeepScale(this.transform, parent.transform);
        }

        m_TextNumber = this.GetComponent<TextNumberFont>();
        SortingLayer = GlobalEnum.EntityLayer.TopUI;
        LocalPosition = position;
        m_DestroyPath = path;
    }
    

    public virtual void ShowNumber(int num)
    {
        
    }

    protected virtual void OnTransformChange(Entity entity)
    {
        Tools.SetLocalScaleX(this, entity.LocalScale.x);
    }

    protected override void Release()
    {
        // Only the Entity-parent overload subscribes, so there is a handler to remove only in that
        // case.
        if (m_Parent)
        {
            m_Parent.OnTransformChangeNotify -= this.OnTransformChange;
        }
        base.Release();
    }
}
