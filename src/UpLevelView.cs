/*
 * The level-up popup view. Init adds a Button to closeBtn and sizes the background to the screen.
 * OnShow shows the popup with the level number. Close hides it and dispatches Click_OnClose for
 * UpLevelMediator.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class UpLevelView : View
{
    //注册按钮点击事件
    internal const string Event_Click_OnClose = "Click_OnClose";

    //界面对象组件
    public GameObject closeBtn;
    public Image bgImg;
    public Text levelLab;

    public GameObject adBg;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    //初始化界面
    internal void Init()
    {
        // Each call adds another Button, so Init should run only once.
        closeBtn.AddComponent<Button>().onClick.AddListener(OnClose);

        bgImg.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    //进入界面
    public void OnShow(int level)
    {
        gameObject.SetActive(true);
        levelLab.text = level.ToString();
    }

    private void OnClose()
    {
        // The popup hides itself before notifying, so the mediator only handles the ad and the
        // follow-up request.
        gameObject.SetActive(false);
        dispatcher.Dispatch(Event_Click_OnClose);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
