// Stand-in for Spine.Unity.SkeletonDataAsset, AtlasAssetBase and SpineAtlasAsset (spine-unity
// assets). The exported skeleton and atlas are art, which is not to be had here: the data asset
// gives a blank SkeletonData and one atlas asset with a plain material.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAssetBase[] atlasAssets = { new SpineAtlasAsset() };

        [NonSerialized] SkeletonData skeletonData;

        internal SkeletonData GetSkeletonData()
        {
            return skeletonData ??= new SkeletonData();
        }
    }

    public abstract class AtlasAssetBase : ScriptableObject
    {
        public abstract Material PrimaryMaterial { get; }
    }

    public class SpineAtlasAsset : AtlasAssetBase
    {
        [NonSerialized] Material material;

        public override Material PrimaryMaterial => material ??= new Material(Shader.Find("Spine/Skeleton"));
    }
}
