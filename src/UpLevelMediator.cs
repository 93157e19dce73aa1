/*
 * Runs the level-up popup. On MainGame_ShowLevelUP_UI it shows the player level and asks for a
 * native ad placed over adBg. On close it hides that ad first, then dispatches
 * MainGame_CloseLevelUp_AD.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Zalrevik;

public class UpLevelMediator : EventMediator
{
    [Inject]
    public PlayerManager model { get; set; }

    [Inject]
    public UpLevelView view { get; set; }

    public override void OnRegister()
    {
        view.Init();
        //注册界面事件
        view.dispatcher.AddListener(UpLevelView.Event_Click_OnClose, OnClose);
        //注册请求事件
        dispatcher.AddListener(ApplicationCmd.MainGame_ShowLevelUP_UI, OnShowView);
    }

    private void OnShowView()
    {
        view.OnShow(model.Player.Level);
        // Needs an object tagged "CanvasGame" that has a Canvas, or this line throws.
        Canvas main = GameObject.FindGameObjectWithTag("CanvasGame").GetComponent<Canvas>();
        // adBg's rect is converted into Android screen space, so the native ad can cover the
        // placeholder.
        Rect adRect = GuiUtils.GetRectInCanvas(view.adBg.GetComponent<RectTransform>(), main, Camera.main, GuiUtils.SpaceType.AndroidScreen);
        dispatcher.Dispatch(RedGift.RedGiftEvents.NativeAdShowReq, adRect);
    }

    private void OnClose()
    {
        dispatcher.Dispatch(RedGift.RedGiftEvents.NativeAdHideReq);

        dispatcher.Dispatch(ApplicationCmd.MainGame_CloseLevelUp_AD);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
