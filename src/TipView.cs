/*
 * A popup for short notices. Init hides it and gets AnimEvents from tipObj. ShowTip shows it, sets
 * the text, plays the animation and registers Onhide, which AnimEvents.PlayComplete calls once and
 * then clears, hiding the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
public class TipView : View
{

    public Text lab;
    public Animation ani;
    public GameObject tipObj;
    public AnimEvents aniEvent;


    //初始化界面
    internal void Init()
    {
        gameObject.SetActive(false);
        aniEvent = tipObj.GetComponent<AnimEvents>();
    }

    public void ShowTip(string str)
    {
        gameObject.SetActive(true);
        lab.text = str;
        ani.Play();
        // A new ShowTip replaces any callback still pending.
        aniEvent.playCompleteAction = Onhide;
    }

    private void Onhide()
    {
        gameObject.SetActive(false);
    }



    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
