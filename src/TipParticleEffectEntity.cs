/*
 * Tip particle effect drawn on the Default layer in the Monster sorting layer, applied after the
 * base finds its particle system.
 */
using UnityEngine;
/// <summary>
/// 粒子特效实体类
/// </summary>
public class TipParticleEffectEntity : ParticleEffectEntity
{

    #region 生命周期

    protected override void Init()
    {
        base.Init();
        Layer = GlobalEnum.Layer.Default;
        SortingLayer = GlobalEnum.EntityLayer.Monster;
    }


    #endregion

}
