// Stand-in for DG.Tweening.DOTween and DG.Tweening.Core.DOTweenComponent (DOTween). As in the real
// library, the first tween made creates a hidden "[DOTween]" GameObject kept with DontDestroyOnLoad;
// its component's Update steps every live tween by Time.deltaTime and kills a tween whose target
// object has been destroyed.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int, int, NoOptions>(null, getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));
        }
    }
}

namespace DG.Tweening.Core
{
    class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                // Tweens left from a manager that was destroyed went with it.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static int KillTarget(UnityEngine.Object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                t.DoKill(complete);
                count++;
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.TargetDestroyed) t.DoKill(false);
                else t.Update(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
