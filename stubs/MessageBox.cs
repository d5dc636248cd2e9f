// Stand-in for the MessageBox of the Irihi.Ursa package, which no registry here serves: only the
// members that the program calls. It shows the question over the main window and completes with
// the button pressed.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;

namespace Ursa.Controls;

public enum MessageBoxIcon
{
    None,
}

public enum MessageBoxButton
{
    OKCancel,
}

public enum MessageBoxResult
{
    Cancel,
    OK,
}

public static class MessageBox
{
    public static Task<MessageBoxResult> ShowOverlayAsync(string message, string? title = null, string? hostId = null,
        MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxButton button = MessageBoxButton.OKCancel)
    {
        var window = (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow
            ?? throw new InvalidOperationException("A message box needs a main window.");
        var layer = OverlayLayer.GetOverlayLayer(window)!;
        var completion = new TaskCompletionSource<MessageBoxResult>();
        var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right };
        var overlay = new Border
        {
            Width = window.ClientSize.Width,
            Height = window.ClientSize.Height,
            Background = new SolidColorBrush(Colors.Black, 0.4),
            Child = new Border
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                MinWidth = 320,
                Padding = new Thickness(20),
                CornerRadius = new CornerRadius(6),
                [!Border.BackgroundProperty] = window[!TemplatedControl.BackgroundProperty],
                Child = new StackPanel
                {
                    Spacing = 16,
                    Children =
                    {
                        new TextBlock { Text = title, FontWeight = FontWeight.Bold },
                        new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
                        buttons,
                    }
                }
            }
        };

        // Shown from a click, possibly while the caller waits in a nested dispatcher frame, the
        // clicked control still holds the pointer: the first move hands it back, so that the
        // buttons here can be pressed.
        EventHandler<PointerEventArgs> releaseCapture = (_, e) =>
        {
            if (e.Pointer.Captured is Visual captured && !overlay.IsVisualAncestorOf(captured)) e.Pointer.Capture(null);
        };
        window.AddHandler(InputElement.PointerMovedEvent, releaseCapture, RoutingStrategies.Tunnel, true);

        foreach (var result in new[] { MessageBoxResult.OK, MessageBoxResult.Cancel })
        {
            var choice = new Button { Content = result.ToString() };
            choice.Click += (_, _) =>
            {
                layer.Children.Remove(overlay);
                window.RemoveHandler(InputElement.PointerMovedEvent, releaseCapture);
                completion.TrySetResult(result);
            };
            buttons.Children.Add(choice);
        }

        layer.Children.Add(overlay);
        return completion.Task;
    }
}
