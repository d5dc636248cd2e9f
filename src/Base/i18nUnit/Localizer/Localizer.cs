using System.Globalization;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;

namespace JalvoZo.Base.i18nUnit.Localizer;

/// <summary>
/// Reads the texts of a culture from i18n/{culture}.json beside the program; it starts in zh-CN.
/// </summary>
public class Localizer : ObservableObject, ILocalizer
{
    private static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "i18n");
    private CultureInfo _currentCulture = null!;
    private Dictionary<string, string> _texts = new();

    public Localizer()
    {
        CurrentCulture = new CultureInfo("zh-CN");
    }

    public string this[string? key] => key is not null && _texts.TryGetValue(key, out var text) ? text : key!;

    public CultureInfo CurrentCulture
    {
        get => _currentCulture;
        set
        {
            var file = Path.Combine(Folder, value.Name + ".json");
            _texts = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))! : new();
            SetProperty(ref _currentCulture, value);
            // Bindings to the indexer listen for its CLR name.
            OnPropertyChanged("Item");
        }
    }

    public IEnumerable<CultureInfo> AvailableCultures =>
        Directory.GetFiles(Folder, "*.json").Select(f => new CultureInfo(Path.GetFileNameWithoutExtension(f)));
}
