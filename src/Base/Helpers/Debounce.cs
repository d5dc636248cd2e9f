using Avalonia.Threading;

namespace JalvoZo.Base.Helpers;

/// <summary>
/// Runs the last action given once the interval has passed with no new one, on the UI thread.
/// </summary>
public class Debounce(int milliseconds)
{
    private IDisposable? _pending;

    public void Trigger(Action action)
    {
        _pending?.Dispose();
        _pending = DispatcherTimer.RunOnce(action, TimeSpan.FromMilliseconds(milliseconds));
    }
}
