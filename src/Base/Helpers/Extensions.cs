using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;

namespace JalvoZo.Base.Helpers;

public static class Extensions
{
    /// <summary>
    /// The desktop lifetime's main window; null under any other lifetime.
    /// </summary>
    public static Window? GetMainWindow(this IApplicationLifetime? lifetime) =>
        (lifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;

    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new(source);

    /// <summary>
    /// Keeps the dispatcher running in a nested frame until the task ends, so UI work that the task
    /// awaits can finish. A faulted task's exception is thrown here.
    /// </summary>
    public static void WaitOnDispatcherFrame(this Task task)
    {
        var frame = new DispatcherFrame();
        task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
        Dispatcher.UIThread.PushFrame(frame);
        task.GetAwaiter().GetResult();
    }
}
