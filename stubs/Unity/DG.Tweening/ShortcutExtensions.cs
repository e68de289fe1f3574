// Stand-in for DG.Tweening.ShortcutExtensions and DOTweenModuleUI (DOTween): tweens of a transform's
// position, local position (whole or one axis) and scale, of a RectTransform's anchored position,
// of a Graphic's alpha and an Image's fill amount; DOKill kills the tweens of a target. A one-axis
// tween writes only that axis and leaves the others as they are.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenComponent.KillTarget(target, complete);
        }

        /// <summary>
        /// DOTween's position shortcuts (DOMove, DOLocalMove and its axis forms, DOAnchorPos and
        /// its axis forms) also take a snapping argument that rounds values to whole numbers; these
        /// stubs have none.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.position, x => target.position = x, endValue, duration, Vector3.LerpUnclamped);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, Vector3.LerpUnclamped);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition,
                x => target.localPosition = new Vector3(x.x, target.localPosition.y, target.localPosition.z),
                new Vector3(endValue, 0, 0), duration, Vector3.LerpUnclamped);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition,
                x => target.localPosition = new Vector3(target.localPosition.x, x.y, target.localPosition.z),
                new Vector3(0, endValue, 0), duration, Vector3.LerpUnclamped);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, x => target.localScale = x, endValue, duration, Vector3.LerpUnclamped);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, Lerp);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition,
                x => target.anchoredPosition = new Vector2(x.x, target.anchoredPosition.y), new Vector2(endValue, 0), duration, Lerp);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition,
                x => target.anchoredPosition = new Vector2(target.anchoredPosition.x, x.y), new Vector2(0, endValue), duration, Lerp);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color,
                x => { Color c = target.color; c.a = x.a; target.color = c; }, new Color(0, 0, 0, endValue), duration, Color.LerpUnclamped);
        }

        /// <summary>
        /// DOTween clamps endValue to 0..1 before tweening; this stub uses it as given, so an
        /// endValue of 1.5 is reached.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration, Mathf.LerpUnclamped);
        }

        static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * t;
    }
}
