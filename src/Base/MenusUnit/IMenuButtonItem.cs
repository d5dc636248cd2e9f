using CommunityToolkit.Mvvm.Input;

namespace JalvoZo.Base.MenusUnit;

public interface IMenuButtonItem
{
    string Key { get; }
    string? Group { get; }
    IRelayCommand? MenuClickCommand { get; }
}
