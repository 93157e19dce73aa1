using UnityEngine;
using strange.extensions.mediation.impl;

public class TipMediator : I18nSupportedMediator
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
        // The RedGift Notice payload must be a string: a message code shows its message in the current
        // locale, any other text shows as it comes.
        string noticeStr = (string)payload.data;
        view.ShowTip(getString(noticeStr));
        
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
