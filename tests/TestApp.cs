using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using JalvoZo.ViewModel;

[assembly: AvaloniaTestApplication(typeof(JalvoZo.Tests.TestApp))]

namespace JalvoZo.Tests;

/// <summary>
/// The program's App under the desktop lifetime it runs with, so that its main window is found.
/// </summary>
public class TestApp : App
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    public override void RegisterServices()
    {
        ApplicationLifetime = new ClassicDesktopStyleApplicationLifetime();
        base.RegisterServices();
    }
}

/// <summary>
/// Starts the main window as the program does and drives it with the mouse.
/// </summary>
public static class Ui
{
    public static (Window Window, DefaultEnterView View) Start()
    {
        var window = App.CreateMainWindow();
        ((ClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!).MainWindow = window;
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return (window, (DefaultEnterView)window.Content!);
    }

    public static List<Button> Buttons(Window window, string @class)
    {
        Dispatcher.UIThread.RunJobs();
        return window.GetVisualDescendants().OfType<Button>().Where(b => b.Classes.Contains(@class)).ToList();
    }

    /// <summary>
    /// The button of the class whose caption is the text, or the first of the class.
    /// </summary>
    public static Button Button(Window window, string @class, string? text = null) =>
        Buttons(window, @class).First(b => text is null || b.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == text));

    public static TextBox Search(Window window) => window.GetVisualDescendants().OfType<TextBox>().First(t => t.Classes.Contains("Search"));

    /// <summary>
    /// The children of a header menu, as the view holds them now.
    /// </summary>
    public static List<MenuItemViewModel> Children(DefaultEnterView view, string key) =>
        view.TopUtilityMenus.Single(m => m.Key == key).Items.Cast<MenuItemViewModel>().ToList();

    public static void Click(Window window, Control control)
    {
        var point = control.TranslatePoint(new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), window)!.Value;
        window.MouseMove(point);
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
    }

    public static void Click(Window window, string @class, string? text = null) => Click(window, Button(window, @class, text));

    /// <summary>
    /// Presses the button of the message box shown over the window; false when none is shown.
    /// </summary>
    public static bool Answer(Window window, string button)
    {
        Dispatcher.UIThread.RunJobs();
        var choice = window.GetVisualDescendants().OfType<Button>().FirstOrDefault(b => b.Content as string == button);
        if (choice is not null) Click(window, choice);
        return choice is not null;
    }
}
