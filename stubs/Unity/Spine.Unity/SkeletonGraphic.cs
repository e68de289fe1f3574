// Stand-in for Spine.Unity.SkeletonGraphic (spine-unity's UI component): a Graphic with the
// skeleton of its data asset (a blank one when none is set) and an AnimationState that Update
// advances by Time.deltaTime times timeScale. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        [NonSerialized] Skeleton skeleton;
        [NonSerialized] AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        void Initialize()
        {
            if (state != null) return;
            if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset();
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
            state = new AnimationState(new AnimationStateData(skeleton.Data));
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
            state.Apply(skeleton);
        }
    }
}
