/*
 * Shows the unlock popup when SkinMediator reports a locked skin. The payload must be a boxed int
 * skin id; it is kept in curSkinId and passed to the view.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class UnlockCardMediator : EventMediator
{
    public int curSkinId;
    [Inject]
    public UnlockCardView view { get; set; }

    public override void OnRegister()
    {
        view.Init();
        //注册请求事件
        dispatcher.AddListener(ApplicationCmd.MainGame_ShowUnLockCardUI, OpenCardUI);
    }

    private void OpenCardUI(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
    {
        curSkinId = (int)payload.data;
        view.OnShow();
        view.UpdataCardData(curSkinId);
    }


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
