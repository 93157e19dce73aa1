/*
 * Swaps the game background by skin. Awake stores the latest instance in a static field, and
 * UpdataImg loads MyImg/CarSkin/{id}/gameBg; for example, id 1001 is cached under the key
 * 1001gameBg.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBgView : MonoBehaviour
{
    public Image bgImg;
    public static GameBgView instance;

    public void UpdataImg(int id)
    {
        string tmpBgStr = "gameBg";
        string tmppath = "MyImg/CarSkin/" + id.ToString() + "/" + tmpBgStr;
        Sprite tmpSpri = Util.GetSpritePrefabs((id.ToString())+ tmpBgStr, tmppath);

        bgImg.sprite = tmpSpri;
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
