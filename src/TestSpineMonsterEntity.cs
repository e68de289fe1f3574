/*
 * Attack variant that starts AttackEntity and stores the caller's finish action, which
 * OnAtkFinished calls once and then clears.
 */
using System;

public class TestSpineMonsterEntity : SpineMonsterEntity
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
        m_FinishedNotify = null;
    }
    
}
