/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;

namespace JalvoZo.View;

public partial class DefaultDrawerView : UserControl
{
    public DefaultDrawerView()
    {
        InitializeComponent();
    }
}
