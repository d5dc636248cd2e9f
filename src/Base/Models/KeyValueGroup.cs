using System.Collections.ObjectModel;
using JalvoZo.ViewModel;

namespace JalvoZo.Base.Models;

/// <summary>
/// A sidebar group: its caption and its items.
/// </summary>
public class KeyValueGroup
{
    public string GroupName { get; set; } = string.Empty;

    public ObservableCollection<MenuItemViewModel> Items { get; set; } = new();
}
