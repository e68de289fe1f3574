// Stand-in for DG.Tweening.Sequence (DOTween): a timeline of tweens. A tween appended or inserted
// leaves the frame loop and is played by the sequence: it starts (takes its start value) when the
// sequence's eased time reaches its place, and its OnComplete fires when that time passes its end.
// A new loop of the sequence rewinds its tweens to their start values.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        readonly HashSet<Tween> done = new HashSet<Tween>();
        int appliedLoop = -1;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void DoInsert(float atPosition, Tween t)
        {
            DOTweenComponent.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.FullDuration);
        }

        internal override void Startup()
        {
        }

        internal override void ApplyAt(float time, int loop)
        {
            if (loop != appliedLoop)
            {
                if (appliedLoop >= 0)
                    for (int i = items.Count - 1; i >= 0; i--)
                        if (items[i].Value.started) items[i].Value.Goto(0);
                done.Clear();
                appliedLoop = loop;
            }

            float at = Eased(time) * duration;
            foreach (var item in items)
            {
                Tween t = item.Value;
                if (at < item.Key || done.Contains(t)) continue;
                if (t.Goto(Math.Min(at - item.Key, t.FullDuration)))
                {
                    done.Add(t);
                    t.onComplete?.Invoke();
                }
            }
        }

        internal override bool TargetDestroyed => items.Exists(i => i.Value.TargetDestroyed);
    }
}
