/*
 * Runs the start screen. Its buttons start the game, open the skin screen with openType 0, or
 * request the red gift exchange. A StartMediatorShow request refreshes the high score and game
 * background and shows the view again. Each frame Update polls the mouse for a hit on a 2D
 * collider and logs that object's name.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class StartMediator : EventMediator
{
    private Vector3 mouseFirstPosition;
    [Inject]
    public PlayerManager model { get; set; }

    [Inject]
    public StartView view { get; set; }

    public override void OnRegister()
    {

        view.Init();
        //注册界面事件
        view.dispatcher.AddListener(StartView.Event_Click_Start, OnStartGame);
        //注册皮肤事件
        view.dispatcher.AddListener(StartView.Event_Click_Skin, OnSkinClick);
        //注册领取红包事件
        view.dispatcher.AddListener(StartView.Event_Click_RedPacket, OnRedPacket);
        //注册请求事件
        dispatcher.AddListener(ApplicationCmd.StartMediatorShow, OnShowStartGame);

        InitData();
    }

    private void InitData()
    {
        view.hightScoreLab.text = "最高分：" + model.Player.HighestScore;
        // GameBgView.instance must already exist when OnRegister runs, because InitData calls it
        // from there.
        GameBgView.instance.UpdataImg(model.Player.CurSkinId);
    }

    private void OnShowStartGame()
    {
        InitData();
        view.OnShow();
        
    }

    private void OnSkinClick()
    {
        // The 0 payload tells SkinMediator to come back here when the skin screen closes.
        dispatcher.Dispatch(ApplicationCmd.MainGame_ShowSkinUI, 0);
    }

    private void OnRedPacket()
    {
        dispatcher.Dispatch(RedGift.RedGiftEvents.ExchangeGemOpenReq);
    }

    //界面内部事件
    private void OnStartGame()
    {
        view.EnterGame();
        //  game button send event 
        dispatcher.Dispatch(ApplicationCmd.MainGame_GameStart);
    }

    void Start()
    {
        // The start screen is shown by the scene at launch, not through OnShow: the music icon is set
        // here, after AudioManager.Start has settled the saved choice.
        view.UpdateMusicStage();
    }

    // Update is called once per frame
    void Update()
    {
        MouseInput();

    }

    /// <summary>
    /// The touch state moves from -1 to 1 only when a press hits a collider, and back to -1 on
    /// release.
    /// </summary>
    private int isHaveTouched = -1;//-1为无触碰，1为触碰

    private void MouseInput()
    {

        bool isPress = Input.GetMouseButton(0);

        if (isHaveTouched == -1)
        {
            if (isPress)
            {
                mouseFirstPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A raycast with a zero direction tests only the pressed point. A press on empty
                // space stays at -1 and is tested again each frame while held.
                RaycastHit2D c = Physics2D.Raycast(mouseFirstPosition, Vector2.zero);
                if (c.collider != null)
                {
                    string objName = c.collider.gameObject.name;
                    isHaveTouched = 1;
                    Debug.LogError(objName);
                }
            }
        }
        if (isHaveTouched == 1)
        {
            Vector3 mymousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition) - mouseFirstPosition;
        }
        if (!isPress)
        {
            if (isHaveTouched == 1)
            {
                isHaveTouched = -1;
            }

        }
    }
}
