/*
 * Shows the panel announcing that a special card type is now unlocked. OnShow picks a background
 * sprite, a card sprite and a Chinese description for the CardType, then loads both sprites from
 * MyImg/UI/CardUI/. Clicking close hides the panel and raises Event_Click_Close on the injected
 * dispatcher. Init must be called before the button can respond.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CardOpenView : View
{
    internal const string Event_Click_Start = "Click_Start";
    internal const string Event_Click_Close = "Click_Close";

    public GameObject closeBtn;
    public Image bgImg;
    public Text lab;
    public Image cardImg;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {
        // Each call adds another Button, so calling Init more than once registers OnClose more
        // than once.
        var btnC = closeBtn.AddComponent<Button>();
        btnC.onClick.AddListener(OnClose);
    }

    public void OnShow(CardType Type)
    {
        gameObject.SetActive(true);

        // These defaults are the bomb sprites with empty text, so any type not matched below, such
        // as Normal, shows the bomb art with no description.
        string tmpstr = "";
        string imgStr = "openbombBg";
        string cardStr = "openbombImg";

        if (Type == CardType.Bomb)
        {
            imgStr = "openbombBg";
            cardStr = "openbombImg";
            tmpstr = "炸弹牌已经开启，合并炸弹牌可以消除整列的卡牌。";
        }
        else if (Type == CardType.Wild)
        {
            imgStr = "openwildBg";
            cardStr = "openwildImg";
            tmpstr = "万能牌已经开启，万能牌可以和任意牌合并。";
        }
        else if (Type == CardType.Rocky)
        {
            imgStr = "openrockyBg";
            cardStr = "openrockyImg";
            tmpstr = "撤销牌已经开启，合并撤销牌可以获得一次撤销次数。";
        }
        else if (Type == CardType.Undo)
        {
            imgStr = "openUndoBg";
            cardStr = "openUndoImg";
            tmpstr = "洗牌卡已经开启，合并洗牌卡可以获得一次洗牌次数。";
        }

        string tmppath = "MyImg/UI/CardUI/" + imgStr;
        Sprite tmpSpri = Util.GetSpritePrefabs(imgStr, tmppath);

        bgImg.sprite = tmpSpri;

        string tmppath1 = "MyImg/UI/CardUI/" + cardStr;
        Sprite tmpSpri1 = Util.GetSpritePrefabs(cardStr, tmppath1);

        cardImg.sprite = tmpSpri1;

        lab.text = tmpstr;
    }

    /// <summary>
    /// The panel is hidden before the event is dispatched, so listeners already see it inactive.
    /// </summary>
    private void OnClose()
    {
        gameObject.SetActive(false);
        dispatcher.Dispatch(Event_Click_Close);
    }
}
