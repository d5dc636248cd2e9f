using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using JalvoZo.Base.i18nUnit.Extensions;
using JalvoZo.Base.i18nUnit.Localizer;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.NavigationUnit;

namespace JalvoZo;

public partial class App : Application
{
    public override void Initialize() => AvaloniaXamlLoader.Load(this);

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = CreateMainWindow();
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// The main window shows DefaultEnterView, which draws its own title bar and window buttons.
    /// </summary>
    public static Window CreateMainWindow()
    {
        var localizer = new Localizer();
        // The {i18n:Localize} markup of the view reads this localizer while the view is built.
        LocalizeExtension.Localizer = localizer;

        return new Window
        {
            Title = localizer["AppName"],
            Width = 1280,
            Height = 800,
            WindowDecorations = WindowDecorations.None,
            Content = new DefaultEnterView(new MenuConfigurationContext(), localizer, new ViewNavigator())
        };
    }
}
