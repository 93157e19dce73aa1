/*
 * Helpers for Unity UI objects: hex-integer colours, null-tolerant activation, setting the first
 * child Text or an Image sprite, acting on all direct children, and computing an object's
 * rectangle in canvas, screen or Android-style coordinates. Each method stands alone and shares no
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalrevik {
    public static class GuiUtils {

        public static Color RgbToColor(int rgb) {
            // Formats the integer as hex and left-pads it to six digits before parsing, so 0xFF
            // becomes "#0000ff" (blue). If parsing fails, whatever TryParseHtmlString left in the
            // out value is returned.
            ColorUtility.TryParseHtmlString("#" + System.Convert.ToString(rgb, 16).PadLeft(6, '0'), out Color color);
            return color;
        }

        public static void SetActive(Component component, bool value) {
            // Only the GameObject overload checks for null; this one reads component.gameObject
            // first, so the component itself must be non-null.
            SetActive(component.gameObject, value);
        }

        public static void SetActive(GameObject gameObject, bool value) {
            if (gameObject != null) {
                gameObject.SetActive(value);
            }
        }

        public static void SetChildText(GameObject button, string content) {
            // Only the first Text found on the object or below it is changed; if there is none,
            // nothing happens.
            var text = button.GetComponentInChildren<Text>();
            if (text != null) {
                text.text = content;
            }
        }

        public static void SetChildText(Component button, string content) {
            var text = button.GetComponentInChildren<Text>();
            if (text != null) {
                text.text = content;
            }
        }

        public static void SetImageSource(Object obj, Sprite sourceImage) {
            Image image = null;
            // Accepts either an Image itself or a GameObject carrying one; any other object, or a
            // GameObject without an Image, changes nothing.
            if (obj is Image) {
                image = obj as Image;
            }

            if (obj is GameObject) {
                image = (obj as GameObject).GetComponent<Image>();
            }

            if (image != null) {
                image.sprite = sourceImage;
            }
        }

        public static void SetChildrenActive(GameObject parent, bool b) {
            for (var i = 0; i < parent.transform.childCount; i++) {
                parent.transform.GetChild(i).gameObject.SetActive(b);
            }
        }

        public static void DestroyChildren(GameObject gameObject) {
            for (var i = 0; i < gameObject.transform.childCount; i++) {
                // Object.Destroy takes effect at the end of the frame, so childCount stays the
                // same during the loop and every child is reached.
                Object.Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        ///     获取对象在指定坐标系中的矩形
        /// </summary>
        /// <param name="objectRect"></param>
        /// <param name="canvas"></param>
        /// <param name="mCamera"></param>
        /// <param name="spaceType">可选返回规则</param>
        /// <returns></returns>
        public static Rect GetRectInCanvas(RectTransform objectRect, Canvas canvas, Camera mCamera, SpaceType spaceType) {
            Vector2 canvasPos; //Canvas 上坐标
            // Projects the object's world pivot position to screen pixels with the given camera,
            // then back into the canvas's local space.
            var screenPoint = (Vector2)mCamera.WorldToScreenPoint(objectRect.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), screenPoint, mCamera, out canvasPos);
            var scaleFactor = canvas.scaleFactor;
            var size = objectRect.rect.size;
            // pos and max are the lower-left and upper-right corners, taking the pivot as the rect
            // centre; size is the rect in local units.
            var pos = canvasPos - size / 2; //canvas 中对象偏移坐标
            var max = canvasPos + size / 2;
            // Scaling by canvas.scaleFactor turns canvas units into pixels, e.g. a 200x100 rect at
            // scaleFactor 1.5 becomes 300x150.
            pos *= scaleFactor;
            max *= scaleFactor;

            var size2 = size * scaleFactor;

            var screenSize = new Vector2(Screen.width, Screen.height);
            // Adding half the screen moves the origin from the screen centre to the lower-left
            // corner, which takes the canvas as centred on the screen.
            var screenPos = pos + screenSize / 2;
            var screenMax = max + screenSize / 2;
            // Y is flipped so the origin is top-left, and the top edge max.y gives the smaller y.
            // Example: screen 1080x1920, pos (-150,-75), max (150,75) give androidPos (390, 885)
            // and AndroidMax (690, 1035).
            var androidPos = new Vector2(screenSize.x / 2 + pos.x, screenSize.y / 2 - max.y);
            var AndroidMax = new Vector2(screenSize.x / 2 + max.x, screenSize.y / 2 - pos.y);

            Debug.Log($"canvasPos: {pos}, {max}");
            Debug.Log($"screenPos: {screenPos}, {screenMax}");
            Debug.Log($"androidPos: {androidPos}, {AndroidMax}");

            Debug.Log($"size: {size2}");
            Debug.Log($"scaleFactor: {scaleFactor}");

            // canvas 偏移量,  screen到原坐标系的值， Android坐标系，
            if (spaceType == SpaceType.Canvas) {
                return new Rect(pos, size2);
            }

            if (spaceType == SpaceType.Screen) {
                return new Rect(screenPos, size2);
            }

            if (spaceType == SpaceType.AndroidScreen) {
                return new Rect(androidPos, size2);
            }

            // Reached only for a SpaceType value outside the three named members, such as a cast
            // integer.
            Debug.LogWarning("GetRectInCanvas error.");
            return Rect.zero;
        }

        public enum SpaceType {
            Canvas,
            Screen,
            AndroidScreen
        }
    }
}
