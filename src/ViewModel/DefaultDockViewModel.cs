using Dock.Model.Controls;
using Dock.Model.Core;
using JalvoZo.Base.NavigationUnit;

namespace JalvoZo.ViewModel;

/// <summary>
/// The page that shows the navigator's Dock layout.
/// </summary>
public class DefaultDockViewModel(IRootDock layout, IFactory factory) : PageViewModelBase
{
    public IRootDock Layout { get; } = layout;

    public IFactory Factory { get; } = factory;
}
