/*
 * Shows an info panel for one special card type. OnShow picks a title, a background and a card
 * sprite plus a short Chinese hint for the CardType, and loads each sprite from MyImg/UI/CardUI/
 * with its name as the cache key. Clicking close hides the panel and raises Event_Click_Close on
 * the injected dispatcher. Init must be called before the button works.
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


public class CardShowView : View
{
    internal const string Event_Click_Start = "Click_Start";
    internal const string Event_Click_Close = "Click_Close";

    public GameObject closeBtn;
    public Image bgImg;
    public Image titleImg;
    public Text lab;
    public Image cardImg;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {
        // Each call adds another Button, so calling Init twice would run OnClose twice per click.
        var btnC = closeBtn.AddComponent<Button>();
        btnC.onClick.AddListener(OnClose);
    }

    public void OnShow(CardType Type)
    {
        gameObject.SetActive(true);

        // These defaults are the bomb assets with empty text, so any type not matched below, such
        // as Normal, shows bomb art with no hint.
        string titleStr = "bombTitle";
        string imgStr = "bombBg";
        string cardStr = "bombImg";
        string tmpstr = "";

        if (Type == CardType.Bomb)
        {
            titleStr = "bombTitle";
            imgStr = "bombBg";
            cardStr = "bombImg";
            tmpstr = "合并炸弹可以消除整列的卡牌";
        }
        else if (Type == CardType.Wild)
        {
            titleStr = "wildTitle";
            imgStr = "wildBg";
            cardStr = "wildImg";
            tmpstr = "万能牌可以和任意牌合作";
        }
        else if (Type == CardType.Rocky)
        {
            titleStr = "rockyTitle";
            imgStr = "rockyBg";
            cardStr = "rockyImg";
            tmpstr = "合并撤销牌可以获得一次撤销次数";
        }
        else if (Type == CardType.Undo)
        {
            titleStr = "UndoTitle";
            imgStr = "UndoBg";
            cardStr = "UndoImg";
            tmpstr = "合并洗牌卡可以获得一次洗牌次数";
        }

        // Each asset is loaded as MyImg/UI/CardUI/ plus its name, for example
        // MyImg/UI/CardUI/wildTitle for a Wild card.
        string tmppath = "MyImg/UI/CardUI/" + titleStr;
        Sprite tmpSpri = Util.GetSpritePrefabs(titleStr, tmppath);

        titleImg.sprite = tmpSpri;

        string tmppath1 = "MyImg/UI/CardUI/" + imgStr;
        Sprite tmpSpri1 = Util.GetSpritePrefabs(imgStr, tmppath1);

        bgImg.sprite = tmpSpri1;

        string tmppath2 = "MyImg/UI/CardUI/" + cardStr;
        Sprite tmpSpri2 = Util.GetSpritePrefabs(cardStr, tmppath2);

        cardImg.sprite = tmpSpri2;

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
