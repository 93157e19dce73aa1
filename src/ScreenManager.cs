/*
 * Lazily created singleton that measures the screen against a 750×1334 design size and scales UI
 * and transforms from the result. CheckScale fills scaleFactor, ScreenXScale, isXR and isPad.
 * ScaleCon, ScaleCon_x, ExtraIpadScale and getXROffest read those fields, which hold their
 * defaults until CheckScale runs. ScaleCon_Height computes its own factor from Screen.
 * SetupCanvasScaler configures a CanvasScaler to match width or height, and UICheck reports
 * whether the pointer or first touch is over UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenManager
{
    private static ScreenManager _instance;

    public static ScreenManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // A plain object, not a component, created on first access and kept for the
                // program's lifetime.
                _instance = new ScreenManager();
            }
            return _instance;
        }
    }

    public static int MainScreenType = 1;
    public static int ShopScreenType = 2;

    /// <summary>
    /// Stays 1 until CheckScale runs.
    /// </summary>
    public float scaleFactor = 1;

    public float PlanScreenWidth = 750;
    public float PlanScreenHeight = 1334;

    public bool isXR;
    public bool isPad;

    public float ScreenPlaneRatio;
    public float ScreenRatio;
    public float ScreenXScale;

    public void CheckScale()
    {
        // Design aspect of height over width, about 1.779.
        ScreenPlaneRatio = 1334f / 750;
        ScreenRatio = (Screen.height * 1f) / (Screen.width);

        // Example: 1080×2340 has ratio 2.167, giving about 0.821. 1536×2048 has ratio 1.333,
        // giving about 1.334.
        ScreenXScale = ScreenPlaneRatio / ScreenRatio;

        // The smaller of the width and height ratios, so content fits both axes; 1080×2340 gives
        // min(1.44, 1.754) = 1.44.
        scaleFactor = Mathf.Min(Screen.width / 750f, Screen.height / 1334f);
        #region 判断手机型号是否为全面屏
        // A width/height of 0.5 or less marks a tall screen; 1080×2340 is about 0.46.
        if ((float)Screen.width / Screen.height <= 0.5f)
        {
            isXR = true;
        }
        else
        {
            isXR = false;
        }
        #endregion

        #region 判断是不是ipad
        // Above 0.7 marks a wide screen, such as 1536×2048 at 0.75. The thresholds do not overlap,
        // so isXR and isPad are never both true.
        if ((float)Screen.width / Screen.height > 0.7f)
        {
            isPad = true;
        }
        else
        {
            isPad = false;
        }
        #endregion

        Debug.Log("Screen.width:" + Screen.width);
        Debug.Log("Screen.height:" + Screen.height);
        Debug.Log("屏幕比：" + ScreenManager.Instance.scaleFactor);
    }

    /// <summary>
    /// 设置窗口的全局适配
    /// </summary>
    /// <param name="canvasScaler"></param>
    public void SetupCanvasScaler(CanvasScaler canvasScaler)
    {
        if (canvasScaler == null) return;

        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        canvasScaler.referenceResolution = new Vector2(PlanScreenWidth, PlanScreenHeight);
        var a = 1f * Screen.width / Screen.height;
        var b = 1f * canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
        // A screen wider than the reference matches height (1), otherwise width (0). Example:
        // 1536×2048 at 0.75 against 0.562 gives 1.
        canvasScaler.matchWidthOrHeight = a > b ? 1 : 0;
    }

    /// <summary>
    /// 额外适配Ipad/全面屏的缩放比
    /// </summary>
    /// <returns></returns>
    public float ExtraIpadScale()
    {
        float result = 1;
        if (isPad)
        {
            result = 0.8f;
        }
        return result;
    }

    /// <summary>
    /// 场景全局适配缩放
    /// </summary>
    public void GlobleScaleAdaption()
    {
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
    }

    /// <summary>
    /// 橡皮擦清除痕迹后恢复刷子资源的Offset偏移
    /// </summary>
    /// <returns></returns>
    public float getXROffest()
    {
        // isXR is checked first; tall gives 0.9, wide gives 1.08 and any other screen gives 1.
        return isXR ? 0.9f : isPad ? 1.08f : 1f;
    }

    /// <summary>
    /// 计算UI的适配
    /// </summary>
    /// <param name="obj"></param>
    public void ScaleCon(GameObject obj)
    {
        Debug.Log("测试缩放适配");
        // Every GameObject has a Transform, so the second branch covers any object without a
        // RectTransform; z is never scaled.
        if (obj.GetComponent<RectTransform>())
        {
            var x = obj.GetComponent<RectTransform>().localScale.x * Instance.scaleFactor;
            var y = obj.GetComponent<RectTransform>().localScale.y * Instance.scaleFactor;
            var z = obj.GetComponent<RectTransform>().localScale.z;
            obj.GetComponent<RectTransform>().localScale = new Vector3(x, y, z);
        }
        else if (obj.GetComponent<Transform>())
        {
            var x = obj.GetComponent<Transform>().localScale.x * Instance.scaleFactor;
            var y = obj.GetComponent<Transform>().localScale.y * Instance.scaleFactor;
            var z = obj.GetComponent<Transform>().localScale.z;
            obj.GetComponent<Transform>().localScale = new Vector3(x, y, z);
        }
    }

    public void ScaleCon_Height(GameObject obj)
    {
        float y_scale;
        if (Screen.width / 750f > Screen.height / 1334f)
        {
            y_scale = 1;
        }
        else
        {
            // On a relatively taller screen, y is stretched by the height ratio over the width
            // ratio; 1080×2340 gives 1.754/1.44, about 1.218.
            y_scale = 1f * (Screen.height / 1334f) / ((float)Screen.width / 750f);
        }
        if (obj.GetComponent<RectTransform>())
        {
            var x = obj.GetComponent<RectTransform>().localScale.x;
            var y = obj.GetComponent<RectTransform>().localScale.y * y_scale;
            var z = obj.GetComponent<RectTransform>().localScale.z;
            obj.GetComponent<RectTransform>().localScale = new Vector3(x, y, z);
        }
        else if (obj.GetComponent<Transform>())
        {
            var x = obj.GetComponent<Transform>().localScale.x;
            var y = obj.GetComponent<Transform>().localScale.y * y_scale;
            var z = obj.GetComponent<Transform>().localScale.z;
            obj.GetComponent<Transform>().localScale = new Vector3(x, y, z);
        }
    }

    public void ScaleCon_x(GameObject obj)
    {
        Debug.Log("测试缩放适配");
        float x_scale;
        if (Screen.width / 750f > Screen.height / 1334f)
        {
            // On a relatively wider screen, x uses ScreenXScale. Example: 1536×2048 has width
            // ratio 2.048 against height ratio 1.535, giving about 1.334.
            x_scale = Instance.ScreenXScale;
        }
        else
        {
            x_scale = 1;
        }
        if (obj.GetComponent<RectTransform>())
        {
            var x = obj.GetComponent<RectTransform>().localScale.x * x_scale;
            var y = obj.GetComponent<RectTransform>().localScale.y;
            var z = obj.GetComponent<RectTransform>().localScale.z;
            obj.GetComponent<RectTransform>().localScale = new Vector3(x, y, z);
        }
        else if (obj.GetComponent<Transform>())
        {
            var x = obj.GetComponent<Transform>().localScale.x * x_scale;
            var y = obj.GetComponent<Transform>().localScale.y;
            var z = obj.GetComponent<Transform>().localScale.z;
            obj.GetComponent<Transform>().localScale = new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// UI检测射线
    /// </summary>
    /// <returns></returns>
    public bool UICheck()//射线检测点击UI 手机多点触控
    {
        // On mobile only the first touch counts, and only in its Began phase. Later phases return
        // false even over UI. Other platforms check the mouse pointer.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var uiOn = false;
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        uiOn = true;
                }
            }
            return uiOn;
        }
        return EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// 获取当前场景索引
    /// </summary>
    /// <returns></returns>
    public int GetCurScenceIndex()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }
}
