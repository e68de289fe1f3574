// Stand-in for Spine.SkeletonData, EventData and Event (spine-csharp runtime). The data is blank:
// no bones, slots or animations, a size of zero and one empty skin named "default". FindEvent
// answers every name with that name's EventData and records it; the AnimationState fires each
// recorded event once per play.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        readonly List<EventData> events = new List<EventData>();
        readonly Skin defaultSkin = new Skin("default");

        public float Width { get; set; }
        public float Height { get; set; }

        public EventData FindEvent(string eventDataName)
        {
            EventData found = events.Find(e => e.Name == eventDataName);
            if (found == null)
            {
                found = new EventData(eventDataName);
                events.Add(found);
            }
            return found;
        }

        public Skin FindSkin(string skinName)
        {
            return skinName == defaultSkin.Name ? defaultSkin : null;
        }

        internal EventData[] FoundEvents() => events.ToArray();
    }

    public class EventData
    {
        readonly string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name => name;
    }

    public class Event
    {
        readonly EventData data;

        internal Event(EventData data)
        {
            this.data = data;
        }

        public EventData Data => data;
    }
}
