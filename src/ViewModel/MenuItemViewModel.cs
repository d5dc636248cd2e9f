using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalvoZo.Base.MenusUnit;

namespace JalvoZo.ViewModel;

public class MenuItemViewModel(string caption) : ObservableObject, IMenuButtonItem
{
    private bool _isActive;

    public string Caption { get; } = caption;

    public string Text => Caption;

    public string Key { get; set; } = string.Empty;

    /// <summary>
    /// Raises its change, so the Active highlight follows it.
    /// </summary>
    public bool IsActive
    {
        get => _isActive;
        set => SetProperty(ref _isActive, value);
    }

    public bool IsAlertWhenExit { get; set; }

    public bool IsOpenOnceInTabbed { get; set; }

    public Geometry? Icon { get; set; }

    public string? CommandParameter { get; set; }

    public List<IMenuButtonItem> Items { get; set; } = new();

    public string? Group { get; set; }

    public IRelayCommand? MenuClickCommand { get; set; }
}
