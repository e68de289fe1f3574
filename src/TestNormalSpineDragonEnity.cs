/*
 * Dragon that attacks on request and runs the caller's finish callback once, when the attack
 * reports completion.
 */
using System;
using UnityEngine;

public class TestNormalSpineDragonEnity : NormalSpineDragonEnity
{

    public override void AtkEntity(Action finish)
    {
        base.AtkEntity(finish);
        AttackEntity();
        m_FinishedNotify = finish;

    }

    protected override void OnAtkFinished()
    {
        base.OnAtkFinished();
        Tools.Notify(m_FinishedNotify);
        // The callback is cleared so that a later finish does not run it again.
        m_FinishedNotify = null;
    }
}
