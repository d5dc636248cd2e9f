using System.ComponentModel;

namespace JalvoZo.Base.NavigationUnit;

public interface IViewNavigator : INotifyPropertyChanged
{
    PageViewModelBase CurrentPage { get; }

    void NavigateTo(NavigateParams navigateParams);
}
