// Stand-in for UnityEngine.RectTransformUtility: screen points to a rect's local space through a camera
// (no camera: screen pixels are world units, as for an overlay canvas).
namespace UnityEngine
{
    public sealed class RectTransformUtility
    {
        static Vector3 ScreenToWorld(Camera cam, Vector2 screenPoint) => cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(ScreenToWorld(cam, screenPoint));
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
            return rect.rect.Contains(local);
        }
    }
}
