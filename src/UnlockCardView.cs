/*
 * A popup that shows a locked skin's unlock condition and card image. Close dispatches Click_Close
 * and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class UnlockCardView : View
{


    internal const string Event_Click_Close = "Click_Close";

    public Text openCondition;
    public GameObject closeBtn;
    public Image CardImg;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    //初始化界面
    internal void Init()
    {
        closeBtn.AddComponent<Button>().onClick.AddListener(OnClose);
    }

    public void UpdataCardData(int skinId)
    {
        // The id must have a SkinDef, or reading unlockType below throws.
        SkinDef def = GameDefManager.INSTANCE.GetSkinDefById(skinId);

        string conditionstr = "";
        // Type 1 builds the "reach level N" text and type 2 the "reach score N" text. Any other
        // type leaves the label empty.
        if (def.unlockType == 1)
        {
            conditionstr = "等级达到" + def.unlockParameter + "级";
        }
        else if (def.unlockType == 2)
        {
            conditionstr = "评分达到" + def.unlockParameter;
        }

        openCondition.text = conditionstr;


        string imgName = "skin";
        // For skin 3 this loads "MyImg/CarSkin/3/skin" under the key "3skin".
        string res_Img = "MyImg/CarSkin/" + skinId + "/" + imgName;
        var img = Util.GetSpritePrefabs(skinId + imgName, res_Img);
        CardImg.sprite = img;
    }

    public void OnClose()
    {
        dispatcher.Dispatch(Event_Click_Close);
        OnHide();
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }
    //进入界面
    public void OnShow()
    {
        gameObject.SetActive(true);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
