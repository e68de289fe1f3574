/*
 * Dragon variant whose attack entry and attack-finished hook do nothing. Its path overload only
 * switches state and sets no actor data.
 */
using System;
using UnityEngine;

public class TempTestNormalSpineDragonEnity : TestNormalSpineDragonEnity
{
    public override void InitData(Actor actor,Transform parent, Vector3 position)
    {
        base.InitData(actor, parent, position, GlobalEnum.RoleEntityState.Idle);
    }

    public void InitData(string path, Transform parent,GlobalEnum.RoleEntityState state = GlobalEnum.RoleEntityState.Idle)
    {
        ChangeState(state);
    }

    public override void AtkEntity(Action finish)
    {
    }

    protected override void OnAtkFinished()
    {
    }
}
