/*
 * Runs one card in a set of columns. A dropped card is compared with the card it lands on and
 * either merges into it or stacks below it. A merge raises value (the card face shows 2 to the
 * power of value) and plays an animation. FinishMerge then scores the merge, destroys the absorbed
 * card and registers this card in its column. Column slots, sizes, scoring and game over are all
 * read and written through GameMediator.instance, so it must exist before any merge, clear or
 * column change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/**
 * Main class for the cards you'll be merging, merges cards with other form of collision.
 */
public class CardUI : MonoBehaviour
{
    public CardType Type = CardType.Normal;
    /// <summary>
    /// Zero-based slot within the column; SetColumnIndex sets the column size to Index + 1.
    /// </summary>
    public int Index;
    [HideInInspector]
    public bool activated = false;
    public ContactFilter2D collideLayers;
    public Image body;
    public Image text;
    public Image cardDropGlow;
    public Image PowerUpIcon;
    [HideInInspector]
    CardUI passCard;
    [HideInInspector]
    public CardUI cardAbove;
    public Vector3 defaultPosition;
    
    Animation anim;
    /// <summary>
    /// This is an exponent, not a face value: 1 to 11 show 2 to 2048, and 0 or any other value
    /// shows the empty-slot background.
    /// </summary>
    public int value = 1;
    [HideInInspector]
    public int SkinID = 1001;
    /// <summary>
    /// Delay before the serial check after a merge; FinishMerge divides it by speed.
    /// </summary>
    private float CheckSeriaTime = 0.3f;
    public int baseNumber = 2;
    public int column = -1;
    [HideInInspector]
    public bool isAllClear = false;
    public GameObject VictoryEffect;
    public bool isBomb = false;
    [HideInInspector]
    public int multiplier = 1;
    public float speed = 1.0f;
    void Awake()
    {
        defaultPosition = transform.position;
    }

    void Start()
    {
        anim = GetComponent<Animation>();
        /* Collider2D */
        collideLayers = new ContactFilter2D();

        collideLayers.useTriggers = true;
    }

    public void InitValue(Card card)
    {
        if(card != null) {
            Type = card.Type;
            SetValue(card.Number);
        }
    }

    public void SetValue(int v)
    {
        value = v;
        UpdateValue();
    }

    public void StartMerge()
    {
        
        // Both colliders stay off during the animation, so neither card accepts new drops.
        DeactivateBox();
        if (passCard != null)
        {
            passCard.DeactivateBox();
            
        }
        // For example, speed 1 and multiplier 3 give 1.06; bomb or all-clear merges replace this
        // with 1.5.
        float animSpeed = speed + 0.02f * multiplier;
        if (Index >= 0)
        {
            AudioManager.Instance.PlayEffectSound(AudioManager.Instance.FuseClip);
            anim.Play("CardCompounAni");
            if (isAllClear || isBomb)
            {
                PlayEffect();
                animSpeed = 1.5f;
            }
            foreach (AnimationState state in anim)
            {
                state.speed = animSpeed;
            }
        }
        else
        {
            Debug.LogError("StartMerge index Error");
        }
    }

    /// <summary>
    /// Logs msg, then completes the merge; StartMerge itself never calls FinishMerge.
    /// </summary>
    public void PlayComplete(string msg)
    {
        Debug.Log(msg);
        FinishMerge();
    }

    public void FinishMerge()
    {
        if(multiplier > 1)
        {
            GameMediator.instance.SpawnMultiplier(multiplier,transform.position);
        }
        // An empty target (value 0) scores nothing and keeps the card type. Otherwise the merged
        // value is scored and any power-up is used up.
        if (passCard.value > 0)
        {
            GameMediator.instance.ChangeScore(TrueValue() * multiplier,TrueExpValue());
            Type = CardType.Normal;

        }
        UpdateValue();
        // This card takes the absorbed card's slot before that card is destroyed and the slot is
        // re-registered to this card.
        Index = passCard.Index;
        PassToCardAbove();
        SetColumnIndex(Index);

        if (isBomb)
        {
            GameMediator.instance.ClearColumn(column, true);
            GameMediator.instance.SaveGame();
        }
        else
        {
            // With speed 1 this waits 0.3 seconds.
            float tmpTime = CheckSeriaTime / speed;
            Invoke("CheckSerialCard", tmpTime);
        }
    }

    void CheckSerialCard()
    {
        GameMediator.instance.CheckSerialCard(column,this);
    }

    public void PlayEffect()
    {
        VictoryEffect.SetActive(true);
        VictoryEffect.GetComponent<ParticleSystem>().Play();
    }

    public void PassToCardAbove()
    {
        if (passCard)
        {
            passCard.RemoveCard();
        }
    }

    /// <summary>
    /// Removal waits 0.1 × (size − Index) seconds. With size 5, Index 4 goes after 0.1 s and Index
    /// 0 after 0.5 s, so higher slots disappear first.
    /// </summary>
    public void ClearCard(int size,bool isAdScore = true)
    {
        if(isAdScore)
            GameMediator.instance.ChangeScore(TrueValue(),TrueExpValue());
        PlayEffect();
        float tmpTime = 0.1f;
        Invoke("RemoveCard",tmpTime * size - Index * tmpTime);
    }

    /// <summary>
    /// Scores the same way as ClearCard, but after 0.1 × size seconds it turns this card into a
    /// blank card instead of destroying it.
    /// </summary>
    public void ClearOneCard(int size, bool isAdScore = true)
    {
        if (isAdScore)
            GameMediator.instance.ChangeScore(TrueValue(), TrueExpValue());
        PlayEffect();
        float tmpTime = 0.1f;
        Invoke("SetBlankCard", tmpTime * size);
    }

    /// <summary>
    /// Resets this card to an empty card in slot 0 and sets the column size to 1. column must be a
    /// valid index into ColumnSize.
    /// </summary>
    public void SetBlankCard()
    {
        value = 0;
        Type = CardType.Normal;
        Index = 0;
        multiplier = 1;
        speed = 1.0f;
        isAllClear = false;
        UpdateValue();
        ReactivateBox();
        GameMediator.instance.ColumnSize[column] = Index + 1;
        GameMediator.instance.SetCardsInSlot(column, Index, this);
    }

    public void UpdateValue()
    {
        // Example: value 5 with skin 1001 loads MyImg/CarSkin/1001/32, cached as 1001card32, along
        // with the number sprite cardNum32.
        if (value > 0 && value < 12)
        {
            if (Type == CardType.Wild)
            {
                string tmpBgStr = "Wild";
                string tmppath = "MyImg/CarSkin/" + SkinID + "/"+ tmpBgStr;
                Sprite tmpSpri = Util.GetSpritePrefabs(SkinID+"card"+ tmpBgStr, tmppath);

                body.sprite = tmpSpri;
                text.enabled = false;
                PowerUpIcon.enabled = false;
            }
            else
            {
                text.enabled = true;

                string tmpBgStr = System.Math.Pow(2, value).ToString();
                string tmppath = "MyImg/CarSkin/" + SkinID + "/"+ tmpBgStr;
                Sprite tmpSpri = Util.GetSpritePrefabs(SkinID + "card"+ tmpBgStr, tmppath);

                body.sprite = tmpSpri;
                tmppath = "MyImg/CarSkin/cardNum/" + tmpBgStr;
                tmpSpri = Util.GetSpritePrefabs("cardNum" + tmpBgStr, tmppath);

                text.sprite = tmpSpri;
            }

            if (Type == CardType.Normal)
            {
                PowerUpIcon.enabled = false;
            }

            if (Type == CardType.Undo)
            {
                PowerUpIcon.enabled = true;
                

                string tmpBgStr = "switch";
                string tmppath = "MyImg/CarSkin/buff/" + tmpBgStr;
                // In pure-colour mode the icon comes from the shared buff folder; otherwise it
                // comes from the skin's own folder.
                if (!GameMediator.instance.isPureColor)
                {
                        tmppath = "MyImg/CarSkin/" + SkinID + "/"+ tmpBgStr;
                }
                Sprite tmpSpri = Util.GetSpritePrefabs(SkinID + tmpBgStr, tmppath);

                PowerUpIcon.sprite = tmpSpri;
            }

            if (Type == CardType.Rocky)
            {
                PowerUpIcon.enabled = true;


                string tmpBgStr = "revocation";
                string tmppath = "MyImg/CarSkin/buff/" + tmpBgStr;
                if (!GameMediator.instance.isPureColor)
                {
                    tmppath = "MyImg/CarSkin/" + SkinID + "/"+ tmpBgStr;
                }
                Sprite tmpSpri = Util.GetSpritePrefabs(SkinID + tmpBgStr, tmppath);

                PowerUpIcon.sprite = tmpSpri;
            }

            if (Type == CardType.Bomb)
            {
                PowerUpIcon.enabled = true;


                string tmpBgStr = "bomb";
                string tmppath = "MyImg/CarSkin/buff/" + tmpBgStr;
                if (!GameMediator.instance.isPureColor)
                {
                    tmppath = "MyImg/CarSkin/" + SkinID + "/"+ tmpBgStr;
                }
                Sprite tmpSpri = Util.GetSpritePrefabs(SkinID + tmpBgStr, tmppath);

                PowerUpIcon.sprite = tmpSpri;
            }
        }
        else
        {
            // For an empty slot or an out-of-range value, the number and icon are hidden and
            // freeBg is shown.
            PowerUpIcon.enabled = false;

            string tmpBgStr = "freeBg";
            string tmppath = "MyImg/CarSkin/buff/" + tmpBgStr;
            Sprite tmpSpri = Util.GetSpritePrefabs(tmpBgStr, tmppath);

            body.sprite = tmpSpri;
            text.enabled = false;
        }
    }

    /// <summary>
    /// card is the card this one was dropped on. A null card does nothing, and animate only affects
    /// the stacking path.
    /// </summary>
    public void CheckMergeCard(CardUI card, bool animate)
    {
        if(card == null)
        {
            return;
        }
        // A merge happens when the target is empty, equal in value or Wild, when this card is Wild
        // on a non-empty target, or when this card is already all-clear. In every other case this
        // card stacks below the target.
        if (card.value == 0 || card.value == value ||
           card.Type == CardType.Wild || (Type == CardType.Wild && card.value > 0 || isAllClear))
        {
            // Power-up effects trigger only on an equal-value match, whichever of the two cards
            // carries the power-up.
            if (card.value == value)
            {
                if(card.Type == CardType.Bomb || Type == CardType.Bomb)
                {
                    isBomb = true;
                }
                if(card.Type == CardType.Undo || Type == CardType.Undo)
                {
                    GameMediator.instance.ChageUndo();
                }
                if (card.Type == CardType.Rocky || Type == CardType.Rocky)
                {
                    GameMediator.instance.ChageRocky();
                }
            }
            //Wild牌自身变成别的牌型数字
            if (Type == CardType.Wild)
            {
                // A Wild copies the target's value before the increment, so a Wild dropped on a 3
                // becomes 4.
                value = card.value;
            }
            passCard = card;
            transform.position = card.transform.position;
            transform.parent = card.transform.parent;
            column = card.column;
            // Example: two 3s (face 8) make a 4 (face 16). An empty target gets no increment, so
            // the card just moves into that slot.
            if (passCard.value > 0 && passCard.value < 12 && !isAllClear)
            {
                //可以合成
                value += 1;
            }

            // Any target of value 10 or more marks all-clear; for example, two 10s (1024) give an
            // 11 (2048).
            if (passCard.value >= 10)
            {
                isAllClear = true;
                GameMediator.instance.Poker2048();
                GameMediator.instance.ChageDiscard(2);
                GameMediator.instance.AddMultiple();
            }

            Index = card.Index; 
            StartMerge();
            cardDropGlow.enabled = false;
        }
        else
        {
            // Stacking: this card takes the target's column and the next slot, sits 0.5 units
            // below it, and switches off the target's collider.
            cardAbove = card;
            card.DeactivateBox();
            column = card.column;
            Index = card.Index;
            SetColumnIndex(Index + 1);
            transform.position = card.transform.position + new Vector3(0.0f,-0.5f,0.0f);
            transform.parent = card.transform.parent;
            defaultPosition = transform.position;
            multiplier = 1;
            speed = 1.0f;
            cardDropGlow.enabled = false;

            if (animate)
            {
                anim.Play("CardAni");
            }
        }
    }

    /// <summary>
    /// Does nothing while column is −1. Otherwise it registers this card at index, calls
    /// ClearUpCard for that slot, and asks for a game-over check once Index passes MaxColumnSize.
    /// </summary>
    public void SetColumnIndex(int index)
    {
        if(column >= 0)
        {
            Index = index;
            Debug.Log(GameMediator.instance.ColumnSize);
            GameMediator.instance.ColumnSize[column] = Index + 1;
            GameMediator.instance.SetCardsInSlot(column,Index,this);
            GameMediator.instance.ClearUpCard(column, Index);
            if (Index > GameMediator.instance.MaxColumnSize)
            {
                GameMediator.instance.CheckGameOver();
            }
        }
    }

    public void Activate()
    {
        activated = true;
    }

    /// <summary>
    /// Moves the card back to defaultPosition and switches off both the collider and the glow of
    /// cardAbove.
    /// </summary>
    public void Reset()
    {
        transform.position = defaultPosition;
        activated = false;
        cardDropGlow.enabled = false;
        if (cardAbove)
        {
            cardAbove.DeactivateBox();
            cardAbove.cardDropGlow.enabled = false;
        }
    }

    public void DeactivateBox()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void ReactivateBox()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void ReactivateAboveBox()
    {
        if (cardAbove != null)
        {
            cardAbove.ReactivateBox();
        }
    }

    public int TrueValue()
    {
        // The score uses the card definition's rewardExp and falls back to 0 when value has no
        // definition.
        CardDef CardData = GameDefManager.INSTANCE.GetCardDef(value);
        if (CardData != null)
        {
            return CardData.rewardExp;
        }
        return 0;
    }

    public int TrueExpValue()
    {
        CardDef CardData = GameDefManager.INSTANCE.GetCardDef(value);

        if (CardData != null)
        {
            return CardData.Exp;
        }

        return 0;
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        // Only a card placed in a column glows when something overlaps it.
        if(column != -1)
            cardDropGlow.enabled = true;
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        cardDropGlow.enabled = false;
    }

    void RemoveCard() {
        // Unity's overloaded null check is false once the object is destroyed, so a late call
        // skips Destroy.
        if(this != null)
            Destroy(gameObject);
    }

    public void Discard()
    {
        RemoveCard();
    }

    public Card GetCardData()
    {
        // Snapshot of type and value, the reverse of InitValue.
        return  Card.CreateCard(Type, value);
    }

    internal void CheckSerial()
    {
        // An all-clear card keeps its current multiplier.
        if(isAllClear == false)
            multiplier += 1;
    }
}
