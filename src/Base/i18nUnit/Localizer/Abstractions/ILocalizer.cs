using System.Globalization;

namespace JalvoZo.Base.i18nUnit.Localizer.Abstractions;

public interface ILocalizer
{
    /// <summary>
    /// The text of the key in the current culture; a null or unknown key gives the key back.
    /// </summary>
    string this[string? key] { get; }

    /// <summary>
    /// Setting it switches the text of every key.
    /// </summary>
    CultureInfo CurrentCulture { get; set; }

    IEnumerable<CultureInfo> AvailableCultures { get; }
}
