using UnityEngine;
using strange.extensions.mediation.impl;

public class TipMediator : EventMediator
{
    
    [Inject]
    public TipView view { get; set; }

    public override void OnRegister()
    {
        view.Init();
        //注册请求事件
        dispatcher.AddListener(RedGift.RedGiftEvents.Notice, OnShowTip);
    }

    private void OnShowTip(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
    {
        // The RedGift Notice payload must be a string; it becomes the tip text.
        string noticeStr = (string)payload.data;
        view.ShowTip(noticeStr);
        
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
