using Avalonia.Controls;

namespace JalvoZo.View;

public partial class DefaultDockView : UserControl
{
    public DefaultDockView()
    {
        InitializeComponent();
    }
}
