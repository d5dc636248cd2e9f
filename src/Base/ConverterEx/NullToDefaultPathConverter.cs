using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace JalvoZo.Base.ConverterEx;

/// <summary>
/// Gives a null icon a default path: a small filled circle.
/// </summary>
public class NullToDefaultPathConverter : IValueConverter
{
    private static readonly Geometry DefaultPath = StreamGeometry.Parse("M12,8 A4,4 0 1 1 12,16 A4,4 0 1 1 12,8 Z");

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value ?? DefaultPath;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
}
