using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of the skin list. Child objects "lock", "ad" and "select" show the locked, needs-ad
/// and selected states; the Image child "img" shows the skin preview. A click hands the item to
/// SkinMediator.
/// </summary>
public class SkinItem : MonoBehaviour
{
    public SkinDef skinItem;
    /// <summary>The skin's level or score rule is met.</summary>
    public bool isOpen;
    /// <summary>The skin needs no ad, or its ad has been watched.</summary>
    public bool isAdOpen;

    void Awake()
    {
        gameObject.AddComponent<Button>().onClick.AddListener(OnClick);
    }

    public void UpdateItemData(SkinDef skin, bool isManualOpen, bool isAdOpen)
    {
        skinItem = skin;
        isOpen = isManualOpen;
        this.isAdOpen = isAdOpen;

        SetChildActive("lock", !isManualOpen);
        SetChildActive("ad", isManualOpen && !isAdOpen);

        // Skin 3 loads "MyImg/CarSkin/3/skin" under the key "3skin", as UnlockCardView does.
        transform.Find("img").GetComponent<Image>().sprite = Util.GetSpritePrefabs(skin.Id + "skin", "MyImg/CarSkin/" + skin.Id + "/skin");
    }

    public void OnSelectItem(bool isSelect)
    {
        SetChildActive("select", isSelect);
    }

    private void SetChildActive(string childName, bool active)
    {
        transform.Find(childName).gameObject.SetActive(active);
    }

    private void OnClick()
    {
        SkinMediator.instance.SelectItem(this);
    }
}
