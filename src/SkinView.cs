/*
 * Holds the skin screen's scene references and reports the close click to SkinMediator through its
 * own dispatcher as Event_Click_Start. UpdateCardSkin pushes one skin id into all four preview
 * CardUIs and refreshes each of them.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
public class SkinView : View
{

    //注册按钮点击事件
    internal const string Event_Click_Start = "Click_Start";

    //界面对象组件
    public GameObject closeBtn;
    public GameObject skinsScroll;
    public GameObject skinsContent;
    public GameObject skinItem;
    public Text lockLab;
    public Image selectSkinBgImg;

    //卡牌 

    public GameObject card1;
    public GameObject card2;
    public GameObject card3;
    public GameObject card4;

    public Image bgImg;
    /// <summary>
    /// When true, SkinMediator treats every skin as unlocked on both conditions.
    /// </summary>
    public bool allSkinOpen;



    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    //初始化界面
    internal void Init()
    {
        // Each call adds another Button component, so Init must run only once, as it does from
        // OnRegister.
        closeBtn.AddComponent<Button>().onClick.AddListener(OnClose);

        // Stretches the background to the screen size in pixels.
        bgImg.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    //进入界面
    public void OnEnter()
    {
        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        dispatcher.Dispatch(Event_Click_Start);
    }

    public void UpdateSize(int curNum, int size)
    {
        // Shows open over total, for example "3/10".
        lockLab.text = curNum + "/" + size;
    }


    public void UpdateCardSkin(int skinId)
    {
        CardUI cardUI1 = card1.GetComponent<CardUI>();
        cardUI1.SkinID = skinId;
        cardUI1.UpdateValue();

        CardUI cardUI2 = card2.GetComponent<CardUI>();
        cardUI2.SkinID = skinId;
        cardUI2.UpdateValue();

        CardUI cardUI3 = card3.GetComponent<CardUI>();
        cardUI3.SkinID = skinId;
        cardUI3.UpdateValue();


        CardUI cardUI4 = card4.GetComponent<CardUI>();
        cardUI4.SkinID = skinId;
        cardUI4.UpdateValue();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
