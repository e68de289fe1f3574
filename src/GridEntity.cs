/*
 * Grid cell entity whose CanDrop flag starts as true and is set by SetActor to true only when it
 * gets a grid actor that has a DragonActor.
 */
using DG.Tweening;
using UnityEngine;

public class GridEntity : Entity
{

    public bool CanDrop
    {
        get => m_CanDrop;
        private set => m_CanDrop = value;
    }

    public bool m_CanDrop = true;

    public void SetActor(GridActor actor)
    {
        if (actor == null || actor.DragonActor == null)
        {
            CanDrop = false;
            return;
        }

        CanDrop = true;
    }
}
