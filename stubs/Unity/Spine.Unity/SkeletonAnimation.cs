// Stand-in for Spine.Unity.SkeletonRenderer and SkeletonAnimation (spine-unity components): the
// skeleton of the data asset (a blank one when none is set) and its AnimationState, which Update
// advances by Time.deltaTime. Nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public Skeleton skeleton;

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return skeleton;
            }
        }

        public SkeletonDataAsset SkeletonDataAsset
        {
            get
            {
                Initialize();
                return skeletonDataAsset;
            }
        }

        protected virtual void Awake()
        {
            Initialize();
        }

        internal virtual void Initialize()
        {
            if (skeleton != null) return;
            if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset();
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        internal override void Initialize()
        {
            base.Initialize();
            state ??= new AnimationState(new AnimationStateData(skeleton.Data));
        }

        void Update()
        {
            // spine-unity scales the step by the component's timeScale and updates the skeleton's
            // world transforms after Apply; this stub does neither.
            AnimationState.Update(Time.deltaTime);
            state.Apply(skeleton);
        }
    }
}
