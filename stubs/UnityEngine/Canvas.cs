// Stand-in for Unity's Canvas and RectTransformUtility: the stand-in lays the UI out one to one in screen pixels,
// so a canvas unit is a pixel (scaleFactor 1) and a point local to a rect is the screen point minus its position.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; } = 1f;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
        }
    }
}
