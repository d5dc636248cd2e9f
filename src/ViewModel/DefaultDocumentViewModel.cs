/*
 * A document view model that holds text and a current page, and whose close asks an optional async
 * handler for a decision. OnClose starts the handler without awaiting it and waits for its
 * completion signal. It then reads Handled from the event args that it shares with the handler.
 */
using JalvoZo.Base.Helpers;
using JalvoZo.Base.NavigationUnit;
using Dock.Model.Mvvm.Controls;

namespace JalvoZo.ViewModel;

public class DefaultDocumentViewModel : Document
{
    private PageViewModelBase? _currentPage;

    /// <summary>
    /// An optional handler that is awaited on each close; it may set Handled on the args to decide
    /// the result.
    /// </summary>
    public Func<DefaultDocumentViewModel, DocumentCloedEventArgs, Task>? ClosingAsync;

    public override bool OnClose()
    {
        var tcs = new TaskCompletionSource<bool>();
        var args = new DocumentCloedEventArgs();
        _ = ShowCore(args, tcs);
        tcs.Task.WaitOnDispatcherFrame();
        // A Handled value of true or false is returned as is, so false reports the close as
        // refused; null falls back to the base result.
        return args.Handled ?? base.OnClose();
    }

    private async Task ShowCore(DocumentCloedEventArgs args, TaskCompletionSource<bool> tcs)
    {
        try
        {
            if (ClosingAsync is not null)
                await ClosingAsync(this, args);
            tcs.TrySetResult(true);
        }
        catch (Exception e)
        {
            // A failing handler ends the wait too, and the close throws its fault.
            tcs.TrySetException(e);
        }
    }

    public PageViewModelBase? CurrentPage
    {
        get => _currentPage;
        set => SetProperty(ref _currentPage, value);
    }

    public string Text
    {
        get => _text;
        set => SetProperty(ref _text, value);
    }

    private string _text = string.Empty;
}

public class DocumentCloedEventArgs
{
    public bool? Handled
    {
        get => _handled;
        set
        {
            _handled = value;
        }
    }

    private bool? _handled = null;
}

public class DocumentActiveEventArgs
{
    public string Title { get; set; } = "";

    public bool? Handled
    {
        get => _handled;
        set
        {
            _handled = value;
        }
    }

    private bool? _handled = null;
}
