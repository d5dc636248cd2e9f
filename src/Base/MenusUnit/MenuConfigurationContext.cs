using System.Text.Json;

namespace JalvoZo.Base.MenusUnit;

/// <summary>
/// The menus of the program, read from Menus.json beside it.
/// </summary>
public class MenuConfigurationContext
{
    public List<MenuItemModel> Menus { get; } =
        JsonSerializer.Deserialize<List<MenuItemModel>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Menus.json")))!;
}
