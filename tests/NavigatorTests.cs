using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Dock.Model.Controls;
using JalvoZo.Base.NavigationUnit;
using JalvoZo.View;
using JalvoZo.ViewModel;
using Xunit;

namespace JalvoZo.Tests;

public class NavigatorTests
{
    private static IDocumentDock Documents(DefaultEnterView view) =>
        ((DefaultDockViewModel)view.CurrentPage).Factory.GetDockable<IDocumentDock>("Documents")!;

    private static string?[] Titles(DefaultEnterView view) => Documents(view).VisibleDockables!.Select(d => d.Title).ToArray();

    [AvaloniaFact]
    public void Sidebar_click_opens_an_active_tab_titled_with_the_caption()
    {
        var (window, view) = Ui.Start();

        Ui.Click(window, "SidebarMenuItem", "报表");

        Assert.Equal(["概览", "报表"], Titles(view));
        Assert.Equal("报表", Documents(view).ActiveDockable!.Title);
        // The active tab shows its page through the view locator: the empty page's plain view.
        var shown = window.GetVisualDescendants().OfType<DefaultDocumentView>().Single();
        Assert.Single(shown.GetVisualDescendants().OfType<PageViewBase>());
    }

    [AvaloniaFact]
    public void Open_once_item_makes_its_tab_active_again()
    {
        var (window, view) = Ui.Start();

        Ui.Click(window, "SidebarMenuItem", "分析");
        Ui.Click(window, "SidebarMenuItem", "概览");
        Ui.Click(window, "SidebarMenuItem", "分析");

        Assert.Equal(["概览", "分析", "概览"], Titles(view));
        Assert.Equal("分析", Documents(view).ActiveDockable!.Title);
    }

    [AvaloniaFact]
    public void Closing_an_alert_tab_asks_and_only_OK_closes_it()
    {
        var (window, view) = Ui.Start();
        Ui.Click(window, "SidebarMenuItem", "编辑器");
        var editor = (DefaultDocumentViewModel)Documents(view).ActiveDockable!;
        var asked = false;

        // The close waits in a dispatcher frame, where the posted answer runs.
        Dispatcher.UIThread.Post(() => asked = Ui.Answer(window, "Cancel"));
        editor.Factory!.CloseDockable(editor);
        Assert.True(asked);
        Assert.Contains(editor, Documents(view).VisibleDockables!);

        Dispatcher.UIThread.Post(() => asked = Ui.Answer(window, "OK"));
        editor.Factory!.CloseDockable(editor);
        Assert.DoesNotContain(editor, Documents(view).VisibleDockables!);
    }

    // A close that never ends its wait fails by the timeout, which takes an async test.
    [AvaloniaFact(Timeout = 10000)]
    public async Task A_failing_close_handler_ends_the_close_with_its_fault()
    {
        var (window, view) = Ui.Start();
        Ui.Click(window, "SidebarMenuItem", "编辑器");
        var editor = (DefaultDocumentViewModel)Documents(view).ActiveDockable!;
        editor.ClosingAsync = async (_, _) =>
        {
            await Task.Yield();
            throw new InvalidOperationException("closing failed");
        };

        await Task.Yield();
        Assert.Throws<InvalidOperationException>(() => editor.Factory!.CloseDockable(editor));
        Assert.Contains(editor, Documents(view).VisibleDockables!);
    }

    [AvaloniaFact]
    public void Leaving_an_alert_page_asks_and_Cancel_keeps_page_and_highlight()
    {
        var (window, view) = Ui.Start();
        Ui.Click(window, "SidebarMenuItem", "编辑器");

        Ui.Click(window, "SidebarMenuItem", "报表");
        Assert.True(Ui.Answer(window, "Cancel"));

        Assert.Equal(["编辑器"], view.SidebarMenus!.SelectMany(g => g.Items).Where(i => i.IsActive).Select(i => i.Text));
        Assert.Equal("编辑器", Documents(view).ActiveDockable!.Title);
        Assert.False(Ui.Answer(window, "Cancel"));
    }
}
