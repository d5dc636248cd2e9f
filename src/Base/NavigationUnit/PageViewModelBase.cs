using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;

namespace JalvoZo.Base.NavigationUnit;

/// <summary>
/// The base of pages; a plain instance is the empty page.
/// </summary>
public class PageViewModelBase : ObservableObject
{
}

/// <summary>
/// The view of the empty page: it shows nothing.
/// </summary>
public class PageViewBase : UserControl
{
}
