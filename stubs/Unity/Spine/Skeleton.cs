// Stand-in for Spine.Skeleton and Bone (spine-csharp runtime): a blank skeleton. Every bone asked
// for is a bone at the origin, it has no slots (FindSlotIndex gives -1), and the setup pose has
// nothing to reset.
namespace Spine
{
    public class Skeleton
    {
        readonly SkeletonData data;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data => data;

        public Skin Skin { get; set; }

        public Bone FindBone(string boneName)
        {
            return new Bone();
        }

        public int FindSlotIndex(string slotName)
        {
            return -1;
        }

        public void SetSkin(Skin newSkin)
        {
            Skin = newSkin;
        }

        public void SetSlotsToSetupPose()
        {
        }

        public void SetToSetupPose()
        {
        }
    }

    public class Bone
    {
        public float WorldX { get; set; }
        public float WorldY { get; set; }
    }
}
