/*
 * Defines an observable collection of menu item view models and a dictionary of those collections
 * keyed by string. It also adds a Let extension that passes a dictionary to a function and returns
 * the function's result.
 */
using System.Collections.ObjectModel;
using JalvoZo.ViewModel;

namespace JalvoZo;

public class MenuItemCollection(IEnumerable<MenuItemViewModel> items) : ObservableCollection<MenuItemViewModel>(items);

public class MenuDictionary : Dictionary<string, MenuItemCollection>
{
    public MenuDictionary()
    {
    }

    public MenuDictionary(Dictionary<string, MenuItemCollection> dictionary) : base(dictionary)
    {
    }
}

public static class DictionaryExtensions
{
    public static T Let<T>(this Dictionary<string, MenuItemCollection> dict, Func<Dictionary<string, MenuItemCollection>, T> func) => func(dict);
}
