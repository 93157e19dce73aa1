/*
 * Sets the target frame rate at start. When isShowFPS is 1, it also measures an averaged frame
 * rate and draws it in orange near the top of the screen.
 */
using UnityEngine;

public class FPSManager : MonoBehaviour {

    [HideInInspector]
    public float fpsMeasuringDelta = 2.0f;

    public int FPSFrameRate = 120;
    public int isShowFPS;

    private float timePassed;

    private int m_FrameCount;
    private float m_FPS;


    bool isQuit;

    void Start()
    {
        timePassed = 0.0f;
        Application.targetFrameRate = FPSFrameRate;

        isQuit = false;

    }

    void Update()
    {
        m_FrameCount = m_FrameCount + 1;
        timePassed = timePassed + Time.deltaTime;

        // Frame counts and elapsed time pile up every frame, but they are averaged and reset only
        // while display is on; 245 frames over 2.04 s show about 120.1. While display is off the
        // totals keep growing, so the first reading afterward covers the whole hidden period.
        if (timePassed > fpsMeasuringDelta && isShowFPS == 1)
        {
            m_FPS = m_FrameCount / timePassed;

            timePassed = 0.0f;
            m_FrameCount = 0;
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            isQuit = true;

        }
    }

    void OnGUI()
    {
        if (isShowFPS == 1)
        { 
            GUIStyle style = new GUIStyle();

            style.normal.background = null;   
            style.normal.textColor = new Color(1.0f, 0.5f, 0.0f);
            style.fontSize = 40;

            GUI.Label(new Rect(Screen.width / 2 - 120, 200, 200, 200), "FPS: " + m_FPS, style); 
        }

    }
}
