/*
 * Code-behind whose constructor only loads the control's XAML-defined content.
 */
using Avalonia.Controls;

namespace JalvoZo.View;

public partial class DefaultDocumentView : UserControl
{
    public DefaultDocumentView()
    {
        InitializeComponent();
    }
}
