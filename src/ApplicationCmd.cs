/// <summary>
/// Event keys of the game's context dispatcher. Only used as keys, never as numbers.
/// </summary>
public enum ApplicationCmd
{
    StartMediatorShow,
    UIController_Command_Startup,
    Setting_Command_Startup,
    MainGame_GameStart,
    MainGame_UpdateSkin,
    MainGame_ShowSkinUI,
    MainGame_ShowCardOpenUI,
    MainGame_ShowCardUI,
    MainGame_ShowNewCardUI,
    MainGame_ShowLevelUP_UI,
    MainGame_ShowUnLockCardUI,
    MainGame_ShowPauseUI,
    MainGame_CloseLevelUp_AD,
    MainGame_CloseLevelUp_OpenLvUPUI,
    Setting_GetItemValuesReq,
    Setting_SetItemValueReq,
    Setting_LocaleChanged,
    Ads_CommonEvent,
}
