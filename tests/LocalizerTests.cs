using Avalonia.Headless.XUnit;
using JalvoZo.Base.i18nUnit.Localizer;
using Xunit;

namespace JalvoZo.Tests;

public class LocalizerTests
{
    [AvaloniaFact]
    public void Language_menu_switches_every_caption_to_English_and_back()
    {
        var (window, view) = Ui.Start();
        var languages = Ui.Children(view, "Language");
        var search = Ui.Search(window);

        languages[1].MenuClickCommand!.Execute(languages[1]);
        Assert.Equal("JalvoZo Admin", view.LogoMenus.Text);
        Assert.Equal(["Workbench", "System", "About"], view.ToolbarMenus.Select(m => m.Text));
        Assert.Equal(["Dashboard", "Documents"], view.SidebarMenus!.Select(g => g.GroupName));
        Assert.Equal(["Overview", "Analysis", "Editor", "Reports"], view.SidebarMenus!.SelectMany(g => g.Items).Select(i => i.Text));
        Assert.Equal("Search menus", search.Watermark);

        languages = Ui.Children(view, "Language");
        languages[0].MenuClickCommand!.Execute(languages[0]);
        Assert.Equal("JalvoZo 管理平台", view.LogoMenus.Text);
        Assert.Equal("仪表盘", view.SidebarMenus!.First().GroupName);
        Assert.Equal("搜索菜单", search.Watermark);
    }

    [AvaloniaFact]
    public void Null_or_unknown_key_gives_the_key_back()
    {
        var localizer = new Localizer();

        Assert.Null(localizer[null]);
        Assert.Equal("No.Such.Key", localizer["No.Such.Key"]);
        Assert.Equal(["en-US", "zh-CN"], localizer.AvailableCultures.Select(c => c.Name).Order());
    }
}
