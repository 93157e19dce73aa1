/*
 * On start, passes the assigned CanvasScaler to the shared ScreenManager so it can set up canvas
 * scaling.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScreenAdaptation : MonoBehaviour {


    public GameObject[] ScaleObjects;
    public GameObject[] ScaleXObjects;
    public GameObject[] ScaleYObjects;

    public CanvasScaler CanvasScaler;

    void Start()
    {
        ScreenManager.Instance.SetupCanvasScaler(CanvasScaler);
    }

}
