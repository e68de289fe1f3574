/*
 * Particle effect for skills. After the base setup subscribes it to a monster holder's movement,
 * it also adds itself to that monster's EffectEntity list.
 */
using UnityEngine;

public class SkillParticleEffectEntity : ParticleEffectEntity
{
    public override void InitEffect(string path, Entity target, bool isChild = false, float yOffset = 0.0f, int loop = 0)
    {
        base.InitEffect(path, target, isChild, yOffset, loop);
        MonsterEntity monsterEntity = this.target as MonsterEntity;
        if (monsterEntity != null)
        {
            monsterEntity.EffectEntity.Add(this);
        }
    }
}
