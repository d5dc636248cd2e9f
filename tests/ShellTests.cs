using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.VisualTree;
using Xunit;

namespace JalvoZo.Tests;

public class ShellTests
{
    private static string[] Groups(DefaultEnterView view) => view.SidebarMenus!.Select(g => g.GroupName).ToArray();

    private static string[] Items(DefaultEnterView view) => view.SidebarMenus!.SelectMany(g => g.Items).Select(i => i.Text).ToArray();

    [AvaloniaFact]
    public void Start_shows_first_toolbar_menu_active_with_its_sidebar_groups()
    {
        var (window, view) = Ui.Start();

        Assert.True(Ui.Button(window, "TopUtilityIconButton", "工作台").Classes.Contains("Active"));
        Assert.Equal(["仪表盘", "文档"], Groups(view));
        Assert.Equal(["概览", "分析", "编辑器", "报表"], Items(view));
        Assert.True(Ui.Button(window, "SidebarMenuItem", "概览").Classes.Contains("Active"));
    }

    [AvaloniaFact]
    public void Toolbar_click_moves_highlight_and_reloads_sidebar()
    {
        var (window, view) = Ui.Start();

        Ui.Click(window, "TopUtilityIconButton", "系统");

        Assert.Equal(["系统"], view.ToolbarMenus.Where(m => m.IsActive).Select(m => m.Text));
        Assert.Equal(["账户", "偏好"], Groups(view));
        Assert.True(Ui.Button(window, "SidebarMenuItem", "用户").Classes.Contains("Active"));
    }

    [AvaloniaFact]
    public async Task Search_keeps_matching_items_in_their_groups_and_an_empty_one_brings_all_back()
    {
        var (window, view) = Ui.Start();
        var search = Ui.Search(window);

        search.Text = "报";
        search.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyUpEvent });
        await Task.Delay(800);
        Assert.Equal(["文档"], Groups(view));
        Assert.Equal(["报表"], Items(view));

        search.Text = "";
        search.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyUpEvent });
        await Task.Delay(800);
        Assert.Equal(["概览", "分析", "编辑器", "报表"], Items(view));
    }

    [AvaloniaFact]
    public void Logo_toggles_the_sidebar_class()
    {
        var (window, _) = Ui.Start();
        var sidebar = window.GetVisualDescendants().OfType<Border>().First(b => b.Classes.Contains("CollapseSidebar"));

        Ui.Click(window, "TopLogoIconButton");
        Assert.True(sidebar.Classes.Contains("ExpandedSidebar"));
        Assert.False(sidebar.Classes.Contains("CollapseSidebar"));

        Ui.Click(window, "TopLogoIconButton");
        Assert.True(sidebar.Classes.Contains("CollapseSidebar"));
    }

    [AvaloniaFact]
    public void Theme_menu_sets_the_dark_variant_and_back()
    {
        var (_, view) = Ui.Start();
        var theme = Ui.Children(view, "Theme");

        theme[1].MenuClickCommand!.Execute(theme[1]);
        Assert.Equal(ThemeVariant.Dark, view.ActualThemeVariant);
        Assert.True(view.TryFindResource("BgBody", view.ActualThemeVariant, out var dark));

        theme[0].MenuClickCommand!.Execute(theme[0]);
        Assert.Equal(ThemeVariant.Light, view.ActualThemeVariant);
        Assert.True(view.TryFindResource("BgBody", view.ActualThemeVariant, out var light));
        Assert.NotEqual(((ISolidColorBrush)dark!).Color, ((ISolidColorBrush)light!).Color);
    }

    [AvaloniaFact]
    public void Window_buttons_change_the_window_state()
    {
        var (window, _) = Ui.Start();
        // Minimize, maximize and close, in the order of the menu file.
        Button WindowButton(int index) => Ui.Buttons(window, "SmallestTopUtilitySingleIconButton")[index];

        Ui.Click(window, WindowButton(1));
        Assert.Equal(WindowState.FullScreen, window.WindowState);
        Ui.Click(window, WindowButton(1));
        Assert.Equal(WindowState.Normal, window.WindowState);
        Ui.Click(window, WindowButton(0));
        Assert.Equal(WindowState.Minimized, window.WindowState);
        Ui.Click(window, WindowButton(2));
        Assert.False(window.IsVisible);
    }
}
