namespace JalvoZo.Base.MenusUnit;

/// <summary>
/// One entry of the menu file. Group places a top-level entry ("Toolbar", "TopUtility" or
/// "UserButtons"); GroupLocaleKey names the sidebar group of a child.
/// </summary>
public class MenuItemModel
{
    public string Key { get; set; } = string.Empty;
    public string LocaleKey { get; set; } = string.Empty;
    public string? Group { get; set; }
    public string? GroupLocaleKey { get; set; }
    public string CommandType { get; set; } = string.Empty;
    public string? CommandParameter { get; set; }
    public string? Icon { get; set; }
    public bool? IsActive { get; set; }
    public bool IsAlertWhenExit { get; set; }
    public bool IsOpenOnceInTabbed { get; set; }
    public List<MenuItemModel> Items { get; set; } = new();
}
