using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// View for the game board and its HUD. Buttons are created in Init and forward clicks as events
/// on the view's own dispatcher, which GameMediator listens to.
/// </summary>
public class GameView : View
{
    internal const string Event_OnPauseBtnClick = "Event_OnPauseBtnClick";
    internal const string Event_OnRefreshClick = "Event_OnRefreshClick";
    internal const string Event_OnRollbackClick = "Event_OnRollbackClick";
    internal const string Event_OnDiscardClick = "Event_OnDiscardClick";

    //牌桌
    public Transform[] cardSpawn;
    public Transform[] cardSlots;
    public GameObject cardPrefabs;
    public GameObject cardMultiplierPrefabs;
    public GameObject cardSpawnContent;
    public GameObject cardSlotsContent;

    //界面对象组件
    public Text scoreLab;
    public Text highScoreLab;
    public Text levelLab;
    public Text expLab;
    public RectTransform expBar;
    public Text multiplierLab;
    public Text undoLab;
    public Text rockyLab;
    public Text discardLab;
    public GameObject guide;

    public GameObject pauseBtn;
    public GameObject refreshBtn;
    public GameObject rollbackBtn;
    public GameObject discardBtn;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    private float expBarWidth;

    //初始化界面
    internal void Init()
    {
        pauseBtn.AddComponent<Button>().onClick.AddListener(() => dispatcher.Dispatch(Event_OnPauseBtnClick));
        refreshBtn.AddComponent<Button>().onClick.AddListener(() => dispatcher.Dispatch(Event_OnRefreshClick));
        rollbackBtn.AddComponent<Button>().onClick.AddListener(() => dispatcher.Dispatch(Event_OnRollbackClick));
        discardBtn.AddComponent<Button>().onClick.AddListener(() => dispatcher.Dispatch(Event_OnDiscardClick));

        // The full width of the exp bar is taken from the scene; UpdateExpValue scales it.
        expBarWidth = expBar.sizeDelta.x;
        guide.SetActive(false);
        // Hidden until the start button enters the game.
        gameObject.SetActive(false);
    }

    //进入游戏
    public void OnEnterGame()
    {
        gameObject.SetActive(true);
    }

    public void OnShowStartGame()
    {
        OnHide();
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }

    public void OnShowGuide()
    {
        guide.SetActive(true);
    }

    public void OnHidGuide()
    {
        guide.SetActive(false);
    }

    public void UpdateScoreLabValue(int score, int highestScore)
    {
        scoreLab.text = score.ToString();
        highScoreLab.text = "最高分：" + highestScore;
    }

    /// <summary>
    /// value is the share of the level's LevelUpExp reached, 0..1.
    /// </summary>
    public void UpdateExpValue(float value)
    {
        expBar.sizeDelta = new Vector2(expBarWidth * value, expBar.sizeDelta.y);
        expLab.text = Mathf.RoundToInt(value * 100) + "%";
    }

    public void UpdateLevel(int level)
    {
        levelLab.text = level.ToString();
    }

    public void ChageUndo(int num)
    {
        undoLab.text = num.ToString();
    }

    public void ChageRocky(int num)
    {
        rockyLab.text = num.ToString();
    }

    public void ChageDiscard(int num)
    {
        discardLab.text = num.ToString();
    }

    public void ChangeMultiplier(int multiple)
    {
        multiplierLab.text = "X " + multiple;
    }

    /// <summary>
    /// The HUD has no skinned parts: GameMediator recolours the cards and GameBgView the
    /// background right after this call.
    /// </summary>
    public void UpdateSkin(SkinDef skin)
    {
    }
}
