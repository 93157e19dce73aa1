/*
 * The start screen view. Init finds the "StartBtn" child and adds a Button to it and to three
 * assigned objects. Each click dispatches its string event on the view's dispatcher for
 * StartMediator, except the music button, which toggles mute through AudioManager and swaps the
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class StartView : View
{

    //注册按钮点击事件
    internal const string Event_Click_Start = "Click_Start";
    internal const string Event_Click_Skin = "Event_Click_Skin";
    internal const string Event_Click_RedPacket = "Event_Click_RedPacket";

    //界面对象组件
    public Text hightScoreLab;
    private GameObject startBtn;
    public GameObject redPacketBtn;
    public GameObject skinBtn;
    public GameObject musicBtn;
    [Inject]
    public IEventDispatcher dispatcher { get; set; }



    //初始化界面
    internal void Init()
    {
        // The child must be named exactly "StartBtn", or Find returns null and reading .gameObject
        // throws.
        startBtn = gameObject.transform.Find("StartBtn").gameObject;

        startBtn.AddComponent<Button>().onClick.AddListener(OnStartGame);

        redPacketBtn.AddComponent<Button>().onClick.AddListener(OnRedPacket);

        skinBtn.AddComponent<Button>().onClick.AddListener(OnSkin);

        musicBtn.AddComponent<Button>().onClick.AddListener(OnMusicBtn);
      
    }
    //进入界面
    public void EnterGame()
    {
        gameObject.SetActive(false);
    }

    public void OnShow()
    {
        gameObject.SetActive(true);
        UpdateMusicStage();
    }

    private void OnStartGame()
    {
        dispatcher.Dispatch(Event_Click_Start);
    }

    private void OnRedPacket()
    {
        dispatcher.Dispatch(Event_Click_RedPacket);
    }

    private void OnSkin()
    {
        // The skin event goes out before the start screen hides itself, so the skin screen takes
        // its place.
        dispatcher.Dispatch(Event_Click_Skin);
        //进入游戏
        EnterGame();
    }

    private void OnMusicBtn()
    {
        // The current mute state is passed in, and the icon is then read again from AudioManager,
        // so it shows whatever state results.
        AudioManager.Instance.SwitchMuteState(AudioManager.Instance.IsMute);

        UpdateMusicStage();
    }

    public void UpdateMusicStage()
    {
        // Muted shows "muteImg", unmuted shows "muteImg1".
        bool isMute = AudioManager.Instance.IsMute;

        string imgName = "muteImg1";
        if(isMute)
        {
            imgName = "muteImg";
        }

        string res_Img = "MyImg/UI/StartUI/"  + imgName;
        // The sprite cache key is "card" plus the image name, for example "cardmuteImg".
        var img = Util.GetSpritePrefabs("card" + imgName, res_Img);
        musicBtn.GetComponent<Image>().sprite = img;
    }



}
