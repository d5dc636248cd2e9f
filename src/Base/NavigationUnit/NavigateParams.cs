using JalvoZo.ViewModel;

namespace JalvoZo.Base.NavigationUnit;

public class NavigateParams(string commandParameter, string title, bool isOpenOnceInTabbed, bool isAlertWhenExit, MenuItemViewModel? menuItem)
{
    public string CommandParameter { get; } = commandParameter;
    public string Title { get; } = title;
    public bool IsOpenOnceInTabbed { get; } = isOpenOnceInTabbed;
    public bool IsAlertWhenExit { get; } = isAlertWhenExit;
    public MenuItemViewModel? MenuItem { get; } = menuItem;
}
