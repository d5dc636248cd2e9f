using Avalonia.Controls;
using Avalonia.Controls.Templates;
using JalvoZo.ViewModel;

namespace JalvoZo.Base.ConverterEx;

/// <summary>
/// Builds a menu item with the template keyed "menu" when it has children, else with "single".
/// </summary>
public class DynamicDataTemplateSelector : IDataTemplate
{
    public Dictionary<string, IDataTemplate> AvailableTemplates { get; } = new();

    public Control? Build(object? param) =>
        AvailableTemplates[((MenuItemViewModel)param!).Items.Count > 0 ? "menu" : "single"].Build(param);

    public bool Match(object? data) => data is MenuItemViewModel;
}
