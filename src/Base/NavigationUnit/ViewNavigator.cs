using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using Dock.Model.Controls;
using JalvoZo.Docks;
using JalvoZo.ViewModel;
using Ursa.Controls;

namespace JalvoZo.Base.NavigationUnit;

/// <summary>
/// Opens each page as a tab in the "Documents" dock of a DefaultFactory layout.
/// </summary>
public class ViewNavigator : ObservableObject, IViewNavigator
{
    private readonly DefaultFactory _factory = new();
    private readonly DefaultDockViewModel _dockPage;
    private PageViewModelBase _currentPage = new();

    public ViewNavigator()
    {
        var layout = _factory.CreateLayout();
        _factory.InitLayout(layout);
        _dockPage = new DefaultDockViewModel(layout, _factory);
    }

    public PageViewModelBase CurrentPage
    {
        get => _currentPage;
        private set => SetProperty(ref _currentPage, value);
    }

    public void NavigateTo(NavigateParams navigateParams)
    {
        // The page showing the layout; it raises a change only on the first navigation.
        CurrentPage = _dockPage;
        // The tab opens on the next dispatcher turn: one added in the same turn as a flyout item's
        // click that rebuilds the menus (the language switch) was laid out but not drawn.
        Dispatcher.UIThread.Post(() => OpenTab(navigateParams));
    }

    private void OpenTab(NavigateParams navigateParams)
    {
        var documents = _factory.GetDockable<IDocumentDock>("Documents")!;
        var document = navigateParams.IsOpenOnceInTabbed
            ? documents.VisibleDockables?.OfType<DefaultDocumentViewModel>().FirstOrDefault(d => d.Id == navigateParams.CommandParameter)
            : null;

        if (document is null)
        {
            document = new DefaultDocumentViewModel
            {
                Id = navigateParams.CommandParameter,
                Title = navigateParams.Title,
                CurrentPage = new PageViewModelBase()
            };
            if (navigateParams.IsAlertWhenExit) document.ClosingAsync = AskBeforeCloseAsync;
            _factory.AddDockable(documents, document);
        }

        _factory.SetActiveDockable(document);
        _factory.SetFocusedDockable(documents, document);
    }

    private static async Task AskBeforeCloseAsync(DefaultDocumentViewModel document, DocumentCloedEventArgs args)
    {
        var result = await MessageBox.ShowOverlayAsync($"是否关闭 \"{document.Title}\" 页面?", "提示", null, MessageBoxIcon.None, MessageBoxButton.OKCancel);
        args.Handled = result == MessageBoxResult.OK;
    }
}
