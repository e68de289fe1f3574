// Stand-in for Spine.Skin and Attachment (spine-csharp runtime): a skin maps (slot index,
// attachment name) to an attachment.
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        readonly string name;
        readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name => name;

        public void AddAttachments(Skin skin)
        {
            foreach (var pair in skin.attachments) attachments[pair.Key] = pair.Value;
        }

        public void Clear()
        {
            attachments.Clear();
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            attachments.TryGetValue((slotIndex, name), out Attachment attachment);
            return attachment;
        }

        /// <summary>
        /// A null attachment is stored here; spine-csharp throws ArgumentNullException for it.
        /// </summary>
        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[(slotIndex, name)] = attachment;
        }
    }

    public abstract class Attachment
    {
        public virtual Attachment Copy() => (Attachment)MemberwiseClone();
    }
}
