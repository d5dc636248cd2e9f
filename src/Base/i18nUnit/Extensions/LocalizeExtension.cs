using Avalonia.Data;
using Avalonia.Markup.Xaml;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;

namespace JalvoZo.Base.i18nUnit.Extensions;

/// <summary>
/// {i18n:Localize key}: the text of the key in the localizer's current culture, following a switch.
/// </summary>
public class LocalizeExtension(string key) : MarkupExtension
{
    /// <summary>
    /// The localizer of the program, set by the start before the view is built.
    /// </summary>
    public static ILocalizer? Localizer { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider) =>
        new Binding($"[{key}]") { Source = Localizer, Mode = BindingMode.OneWay };
}
