// Stand-in for Spine.Unity.AttachmentTools (spine-unity's AtlasUtilities and
// AttachmentCloneExtensions). Repacking and remapping work on atlas textures, which are art and not
// to be had here: a remapped clone is a copy of the attachment, a repacked skin a new skin holding
// the same attachments, with a copy of the source material and a blank texture.
using UnityEngine;

namespace Spine.Unity.AttachmentTools
{
    public static class AtlasUtilities
    {
        public static Skin GetRepackedSkin(this Skin o, string newName, Material materialPropertySource, out Material outputMaterial, out Texture2D outputTexture)
        {
            var skin = new Skin(newName);
            skin.AddAttachments(o);
            outputMaterial = new Material(materialPropertySource);
            outputTexture = new Texture2D(1024, 1024);
            return skin;
        }
    }

    public static class AttachmentCloneExtensions
    {
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial)
        {
            return o.Copy();
        }
    }
}
