namespace JalvoZo.Base.MenusUnit;

public enum MenuClickCommandType
{
    SetMenuActive,
    SetMenuActiveWithConfirm,
    SwitchLanguage,
    SwitchDarkMode,
    OpenURL,
    SidebarExpandedOrCollapse,
    NavigateTo,
    CloseWindow,
    ToggleMaximize,
    MinimizeWindow,
}
