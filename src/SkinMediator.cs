/*
 * Runs the skin selection screen. Each MainGame_ShowSkinUI request records where the screen was
 * opened from, refreshes the preview cards and builds or reuses one list item per SkinDef. Each
 * item's lock state comes from player level, high score and saved ad unlocks. Choosing an open
 * item either applies the skin at once or, for an ad-locked skin, plays a rewarded ad and applies
 * it in OnAdComplete. Both paths set CurSkinId, dispatch MainGame_UpdateSkin and save the model.
 * Closing goes back to the start screen or the game depending on openType, and shows the banner ad
 * again that entering had hidden.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

public class SkinMediator : EventMediator
{
    /// <summary>
    /// Assigned at the end of OnRegister. It is null until a mediator registers, and each new
    /// registration overwrites it.
    /// </summary>
    public static SkinMediator instance;
    [Inject]
    public PlayerManager model { get; set; }

    [Inject]
    public SkinView view { get; set; }

    [Inject]
    public AdsServiceLike ads { get; set; }

    public override void OnRegister()
    {

        view.Init();
        //注册界面事件
        view.dispatcher.AddListener(SkinView.Event_Click_Start, CloseHandler);

        //注册请求事件
        dispatcher.AddListener(ApplicationCmd.MainGame_ShowSkinUI, OnSkinEnter);
        // The selected-skin background is filled in at registration, before the screen is first
        // shown.
        SelectCurSkinImg();
        instance = this;
    }

    //界面内部事件
    internal void CloseHandler()
    {
        // StartMediator opens this screen with 0, so 0 returns to the start screen. Any other
        // value starts the game.
        if(openType == 0)
        {
            dispatcher.Dispatch(ApplicationCmd.StartMediatorShow);  
        }
        else
        {
            dispatcher.Dispatch(ApplicationCmd.MainGame_GameStart);
        }

        ads.reshowBannerAd();
    }

    /// <summary>
    /// Row height and row gap, in canvas units, used to size the scroll content in InitSkinList.
    /// </summary>
    int contentSize_Y = 252;
    int contentSpacing_Y = 25;
    int openType;

    private void OnSkinEnter(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
    {
        // The payload must be a boxed int, or this cast throws.
        openType = (int)payload.data;
        view.UpdateCardSkin(model.Player.CurSkinId);
        view.OnEnter();
        InitSkinList();
        SelectCurSkinImg();
        ads.hideBannerAd();
    }

    private GameObject[] items;


    private int curSkinId;

    private SkinItem selectItem;
    private SkinItem openItem;
    internal void InitSkinList()
    {
        if(items == null)
        {
            // Items are indexed directly by skin.Id, so every id must fall between 0 and 1099. The
            // array lives across openings, so later calls reuse items instead of instantiating
            // duplicates.
            items = new GameObject[1100];
        }
        GameObject skinItem = view.skinItem;
        IEnumerable<SkinDef> skindefs = GameDefManager.INSTANCE.GetSkinDefs();
        int allSkinCount = 0;
        int allSkinCount_Open = 0;
        foreach (SkinDef skin in skindefs)
        {
            allSkinCount++;
            GameObject itemUI;
            if(items[skin.Id] != null)
            {
                itemUI = items[skin.Id];
            }
            else
            {
                itemUI = Instantiate(skinItem);
                itemUI.transform.SetParent(view.skinsContent.transform);
                itemUI.transform.localPosition = Vector3.one;
                itemUI.transform.localScale = Vector3.one;
                items[skin.Id] = itemUI;
            }

            if(skin.Id ==  model.Player.CurSkinId)
            {
                itemUI.GetComponent<SkinItem>().OnSelectItem(true);
            }
            else
            {
                itemUI.GetComponent<SkinItem>().OnSelectItem(false);
            }

            SkinData skinData = model.Player.GetSkinData(skin.Id);

            bool isManualOpen = false;
            bool isAdOpen = false;
        
            if(view.allSkinOpen)
            {
                //上帝模式
                isManualOpen = true;
                isAdOpen = true;
            }
            else
            {
                //成就
                if (skin.unlockType == 1)
                {
                    if (skin.unlockParameter <= model.Player.Level)
                    {
                        isManualOpen = true;
                    }
                }
                else if (skin.unlockType == 2)
                {
                    if(skin.unlockParameter <= model.Player.HighestScore)
                    {
                        isManualOpen = true;
                    }
                }

                //广告
                if (skin.unlckAdType == 1)
                {

                    if (skinData != null && skinData.isOpen == 1)
                    {
                        isAdOpen = true;
                    }
                }
                else
                {
                    isAdOpen = true;
                }
            }

            itemUI.GetComponent<SkinItem>().UpdateItemData(skin, isManualOpen, isAdOpen);
            // Only skins passing both checks count toward the open total shown in the label.
            if(isAdOpen && isManualOpen)
            {
                allSkinCount_Open++;
            }

        }

        view.skinsScroll.GetComponent<ScrollRect>().horizontal = false;
        // With six skins or fewer, scrolling is turned off. Otherwise rows of three are sized: 10
        // skins give ceil(10/3) = 4 rows, so 4 × 252 + 3 × 25 = 1083 high.
        if(skindefs.Count() <= 6)
        {
            view.skinsScroll.GetComponent<ScrollRect>().vertical = false;
        }
        else
        {
            view.skinsScroll.GetComponent<ScrollRect>().vertical = true;
            int content_row = Mathf.CeilToInt(skindefs.Count() / 3f);
            float size_Y = content_row * contentSize_Y + (content_row - 1) * contentSpacing_Y;
            float size_X = view.skinsContent.GetComponent<RectTransform>().sizeDelta.x;

            view.skinsContent.GetComponent<RectTransform>().sizeDelta = new Vector2(size_X, size_Y);
            // Resetting the content to y = -280 on each opening puts the list back at its starting
            // scroll position.
            view.skinsContent.GetComponent<RectTransform>().localPosition = new Vector3(0, -280f, 0);
        }
        view.UpdateSize(allSkinCount_Open, allSkinCount);
    }
    internal void SelectItem(SkinItem item)
    {
        // An open item always updates the preview. A locked one instead asks UnlockCardMediator to
        // show its unlock condition.
        if(item.isOpen)
        {
            selectItem = item;

            curSkinId = item.skinItem.Id;
            view.UpdateCardSkin(curSkinId);
            if (item.isAdOpen)
            {
                model.Player.CurSkinId = item.skinItem.Id;
                SelectCurSkinImg();
                dispatcher.Dispatch(ApplicationCmd.MainGame_UpdateSkin, model.Player.CurSkinId);
                selectItem.UpdateItemData(item.skinItem, true, true);
                model.SaveModle();
            }
            else
            {
                // The item is remembered so that OnAdComplete, which runs later, knows which skin
                // the ad unlocks.
                openItem = item;
                OnPlayAd();

            }

            // Most of the 1100 slots are null, hence the check. The chosen item is highlighted
            // right away, even while its ad is still pending.
            foreach (GameObject cell in items)
            {
                if(cell != null)
                {
                    cell.GetComponent<SkinItem>().OnSelectItem(false);
                }
            }

            item.OnSelectItem(true);
        }
        else
        {
            dispatcher.Dispatch(ApplicationCmd.MainGame_ShowUnLockCardUI, item.skinItem.Id);
        }
    }


    public void OnPlayAd()
    {
        ads.ShowRewarded("OnOpenSkinUI", OnOpenSkinHandler);
        Debug.Log("OnOpenSkinUI...");
    }
    private void OnOpenSkinHandler()
    {
        Debug.Log("OnOpenSkinHandler...");
        // MonoBehaviour.Invoke finds the method by its name string after 0.2 seconds, so renaming
        // OnAdComplete breaks this without a compile error.
        Invoke("OnAdComplete", 0.2f);
    }
    

    private void OnAdComplete()
    {
        if(openItem != null)
        {
            Debug.Log("OnOpenSkinUI");
            // Saving isOpen = 1 is what InitSkinList reads on later openings to treat this skin as
            // ad-unlocked.
            SkinData skinData = new SkinData();
            skinData.skinId = openItem.skinItem.Id;
            skinData.isOpen = 1;
            model.Player.SetSkinData(skinData);
            model.Player.CurSkinId = openItem.skinItem.Id;
            SelectCurSkinImg();
            dispatcher.Dispatch(ApplicationCmd.MainGame_UpdateSkin, model.Player.CurSkinId);
            openItem.UpdateItemData(openItem.skinItem, true, true);
            model.SaveModle();
        }
    }

    void SelectCurSkinImg()
    {
        string imgName = "skinbg";
        // For skin 3 this gives the path "MyImg/CarSkin/3/skinbg" and the key "3skinbg".
        string res_Img = "MyImg/CarSkin/" + model.Player.CurSkinId + "/" + imgName;
        var img = Util.GetSpritePrefabs(model.Player.CurSkinId + imgName, res_Img);
        view.selectSkinBgImg.sprite = img;
    }


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }




}
