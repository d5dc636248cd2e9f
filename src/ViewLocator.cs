using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace JalvoZo;

/// <summary>
/// Maps a view model to its view by name: JalvoZo.ViewModel.XViewModel to JalvoZo.View.XView.
/// </summary>
public class ViewLocator : IDataTemplate
{
    public Control? Build(object? data) => (Control?)Activator.CreateInstance(ViewType(data!)!);

    public bool Match(object? data) => data is not null && ViewType(data) is not null;

    private static Type? ViewType(object data)
    {
        var name = data.GetType().FullName!;
        return name.Contains("ViewModel") ? Type.GetType(name.Replace("ViewModel", "View", StringComparison.Ordinal)) : null;
    }
}
