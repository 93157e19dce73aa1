/*
 * Shows a multiplier label such as "X 3", fades the object out over 0.6 seconds, and destroys it
 * when the matching Invoke fires at the same moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardMultiplier : MonoBehaviour
{
    public Image bgImg;

    public Text lab;

    public void InitValue(int value)
    {
        lab.text = "X " + value;

        iTween.FadeTo(gameObject,0,0.6f);
        Invoke("ClearObj",0.6f);
    }

    public void ClearObj()
    {
        Destroy(gameObject);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
