using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// Pop-up that announces a newly reached skin, with the skin image and its unlock condition.
/// </summary>
public class NewCardView : View
{
    internal const string Event_Click_Close = "Click_Close";

    public GameObject closeBtn;
    public Text lab;
    public Image cardImg;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {
        closeBtn.AddComponent<Button>().onClick.AddListener(OnClose);
    }

    public void OnShow(int skinId)
    {
        gameObject.SetActive(true);

        // The same condition texts as UnlockCardView.
        SkinDef def = GameDefManager.INSTANCE.GetSkinDefById(skinId);
        string conditionstr = "";
        if (def.unlockType == 1)
        {
            conditionstr = "等级达到" + def.unlockParameter + "级";
        }
        else if (def.unlockType == 2)
        {
            conditionstr = "评分达到" + def.unlockParameter;
        }
        lab.text = conditionstr;

        // Skin 3 loads "MyImg/CarSkin/3/skin" under the key "3skin", as UnlockCardView does.
        string imgName = "skin";
        cardImg.sprite = Util.GetSpritePrefabs(skinId + imgName, "MyImg/CarSkin/" + skinId + "/" + imgName);
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
        dispatcher.Dispatch(Event_Click_Close);
    }
}
