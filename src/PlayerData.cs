/*
 * Plain player save record holding counters, 0/1 feature flags, card slots, spawn cards and skins.
 * The helpers create the slot and skin arrays on first write and return null on reads when an
 * array or an entry is absent. A skin is stored at position skinId - 1000 instead of being
 * searched for.
 */
using UnityEngine;
using Zalrevik;

public class PlayerData
{
    public string Id;
    public string Nickname;
    public int Score;
    public int HighestScore;
    public int Level;
    public int Multiple; //炸弹的wildCard倍数
    public int DisCardWatchAdVideoNum;
    public int CurSkinId;
    public int UndoNum;    //撤销卡牌次数
    public int RockyNum;    //洗牌次数
    public int DiscardNum;  //回收次数
    public int Exp;

    public int IsBombOpen;  //炸弹是否开启 0未开启 1已开启
    public int IsUndoOpen;
    public int IsRockyOpen;  
    public int IsWildOpen;

    public int IsFirstBombOpen;  //统计是否是第一次开启炸弹新卡牌  0是，1不是
    public int IsFirstUndoOpen;
    public int IsFirstRockyOpen;
    public int IsFirstWildOpen;

    public int RedGiftGiveUpTimes; //新用户红包的次数 0是初次，1是第二次


    public int isGuide;//弱引导完成了没 0是未完成，1是完成了
    public int NotAlertOpenSkinId; //用来记下不弹窗的皮肤ID

    public CardSlot[] CardSlots;
    public Card[] SpawnCards;
    public SkinData[] SkinDatas;
    /// <summary>
    /// Four slots are created on first use, so slotId must be 0 to 3. The given array is stored as
    /// a reference.
    /// </summary>
    public void SetCardsInSlot(int slotId, Card[] cards)
    {
        if (this.CardSlots == null)
        {
            this.CardSlots = new CardSlot[4];
        }
        if (this.CardSlots[slotId] == null)
        {
            this.CardSlots[slotId] = new CardSlot();
        }
        this.CardSlots[slotId].Cards = cards;
    }

    public Card[] GetCardsInSlot(int slotId)
    {
        // Returns null when the array is missing, slotId is past the end or the slot is unset; a
        // negative slotId still throws.
        if (this.CardSlots != null && this.CardSlots.Length > slotId && this.CardSlots[slotId] != null)
        {
            return this.CardSlots[slotId].Cards;
        }
        return null;
    }
    
    public Card GetSpawnCard(int spanwId)
    {
        if (this.SpawnCards != null && this.SpawnCards.Length > spanwId)
        {
            return this.SpawnCards[spanwId];
        }
        return null;
    }
    public void SetSkinData(SkinData skindata)
    {
        if(this.SkinDatas == null)
        {
            // The array holds 20 skins, so only ids 1000 to 1019 fit, and skin 1003 goes to index
            // 3. Other ids throw.
            this.SkinDatas = new SkinData[20];
        }

        int skinIndex = skindata.skinId - 1000;

        this.SkinDatas[skinIndex] = skindata;
    }
    public SkinData GetSkinData(int skinId)
    {
        int skinIndex = skinId - 1000;

        // Returns null when no skin has been stored yet or the index is past the end; ids below
        // 1000 throw.
        if (this.SkinDatas != null && this.SkinDatas.Length > skinIndex)
        {
            return this.SkinDatas[skinIndex];
        }
        return null;
    }
    public bool GetIsOpenSkin(int skinId)
    {
        SkinData skindata = GetSkinData(skinId);
        if (skindata == null)
        {
            return false;
        }
        // True only when the stored skin has isOpen equal to 1.
        if (skindata.isOpen == 1)
        {
            return true;
        }
        return false;
    }



    public override string ToString()
    {
        return ObjectUtils.ToStringReflection(this);
    }
}

public class CardSlot
{
    public Card[] Cards;

    public override string ToString()
    {
        return ObjectUtils.ToStringReflection(this);
    }
}

public class SkinData
{
    public int skinId;
    public int isOpen;

    public override string ToString()
    {
        return ObjectUtils.ToStringReflection(this);
    }
}
