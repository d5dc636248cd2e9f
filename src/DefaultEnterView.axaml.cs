/*
 * Builds a window shell view: header menus, a sidebar and a page area, all filled from a menu
 * configuration list. Each configured item becomes a view model whose click command is picked from
 * its command type string. Picking a toolbar entry rebuilds the sidebar from that entry's
 * configured children, grouped by localized group name, and opens the first child. Sidebar clicks
 * navigate through the view navigator, asking first when the entry opened before is flagged to
 * alert on exit. `_lastTopMenuItem`, `_lastSubMenuItem` and `_isSwitchTopMenu` carry that state
 * between the commands and `LoadSidebarMenus`. `Init` must run before any command, search or
 * navigator update, since it supplies the localizer, menu list, debounce and navigator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using CommunityToolkit.Mvvm.Input;
using JalvoZo.Base;
using JalvoZo.Base.Helpers;
using JalvoZo.Base.i18nUnit.Extensions;
using JalvoZo.Base.i18nUnit.Localizer.Abstractions;
using JalvoZo.Base.Models;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.NavigationUnit;
using JalvoZo.ViewModel;
using Ursa.Controls;

namespace JalvoZo
{
    public partial class DefaultEnterView : UserControl
    {
        public static readonly StyledProperty<MenuItemViewModel> LogoMenusProperty = AvaloniaProperty.Register<DefaultEnterView, MenuItemViewModel>(nameof(LogoMenus), new(""));
        public static readonly StyledProperty<ObservableCollection<MenuItemViewModel>> ToolbarMenusProperty = AvaloniaProperty.Register<DefaultEnterView, ObservableCollection<MenuItemViewModel>>(nameof(ToolbarMenus), new ObservableCollection<MenuItemViewModel>());
        public static readonly StyledProperty<ObservableCollection<MenuItemViewModel>> TopUtilityMenusProperty = AvaloniaProperty.Register<DefaultEnterView, ObservableCollection<MenuItemViewModel>>(nameof(TopUtilityMenus), new ObservableCollection<MenuItemViewModel>());
        public static readonly StyledProperty<ObservableCollection<MenuItemViewModel>> UserButtonsMenusProperty = AvaloniaProperty.Register<DefaultEnterView, ObservableCollection<MenuItemViewModel>>(nameof(UserButtonsMenus), new ObservableCollection<MenuItemViewModel>());
        /// <summary>
        /// Flipped by the SidebarExpandedOrCollapse command, which the logo button uses.
        /// </summary>
        public static readonly StyledProperty<bool> IsExpanedSideBarProperty = AvaloniaProperty.Register<DefaultEnterView, bool>(nameof(IsExpanedSideBar));
        /// <summary>
        /// The sidebar as shown, possibly narrowed by search; null when the chosen toolbar entry
        /// has no matching configuration item.
        /// </summary>
        public static readonly StyledProperty<ObservableCollection<KeyValueGroup>?> SidebarMenusProperty = AvaloniaProperty.Register<DefaultEnterView, ObservableCollection<KeyValueGroup>?>(nameof(SidebarMenus));
        /// <summary>
        /// Mirrors the navigator's `CurrentPage` through `OnNavigatorPropertyChanged`, so bindings
        /// on this view follow navigation.
        /// </summary>
        public static readonly StyledProperty<PageViewModelBase> CurrentPageProperty = AvaloniaProperty.Register<DefaultEnterView, PageViewModelBase>(nameof(CurrentPage), new PageViewModelBase());
        /// <summary>
        /// The unfiltered sidebar for the current toolbar entry. Search always filters from this
        /// copy, so each keyword change starts from the full list rather than from the previous
        /// result.
        /// </summary>
        private ObservableCollection<KeyValueGroup>? _originalSidebarMenus;
        private ILocalizer _l;
        private List<MenuItemModel> _menuItems;
        /// <summary>
        /// Created in `Init` with 500 and used only to delay the search filter.
        /// </summary>
        private Debounce _debounce;
        private IViewNavigator _viewNavigator;
        
        #region Properties

        /// <summary>
        /// Converts a configuration item, recursively through `Items`, so nested children get
        /// commands too. Caption and group are looked up through `_l` at conversion time, which is
        /// why the menus are rebuilt after a culture change. A null `IsActive` becomes false, and a
        /// blank `Icon` leaves no geometry.
        /// </summary>
        private Func<MenuItemModel, MenuItemViewModel> _menuItemToViewModel => (x) =>
        {
            var result = new MenuItemViewModel(_l[x.LocaleKey])
            {
                Key = x.Key,
                IsActive = x.IsActive ?? false,
                IsAlertWhenExit = x.IsAlertWhenExit,
                IsOpenOnceInTabbed = x.IsOpenOnceInTabbed,
                Icon = string.IsNullOrWhiteSpace(x.Icon) ? null : StreamGeometry.Parse(x.Icon),
                CommandParameter = x.CommandParameter,
                Items = x.Items.Select(_menuItemToViewModel).Cast<IMenuButtonItem>().ToList(),
                Group = _l[x.GroupLocaleKey]
            };
            // Null when `CommandType` does not parse or has no case. The localized caption is
            // captured here as the navigation title.
            result.MenuClickCommand = GetRelayCommand(x.CommandType, result.Caption)!;
            return result;
        };
        
        /// <summary>
        /// The sidebar entry last opened through SetMenuActiveWithConfirm. Its `IsAlertWhenExit`
        /// decides whether leaving it asks for confirmation, both in that command and in
        /// `LoadSidebarMenus`.
        /// </summary>
        private MenuItemViewModel? _lastSubMenuItem { get; set; } = null;
        /// <summary>
        /// The toolbar entry whose children fill the sidebar, restored as active when a switch is
        /// cancelled.
        /// </summary>
        private MenuItemViewModel? _lastTopMenuItem { get; set; } = null;

        /// <summary>
        /// True only while `LoadSidebarMenus` runs the first child's command. The prompt check in
        /// SetMenuActiveWithConfirm comes before its first await, so it reads the flag while it is
        /// still true and skips a second prompt.
        /// </summary>
        private bool _isSwitchTopMenu = false;

        #endregion
        
        #region *** Constructors ***

        /// <summary>
        /// Leaves localizer, menu list, debounce and navigator unset; `Init` must be called before
        /// the view is used.
        /// </summary>
        public DefaultEnterView()
        {
            InitializeComponent();
            // Pressing the top grid starts a move-drag of the main window.
            TopGrid.PointerPressed += TopGridOnPointerPressed;
        }
        
        public DefaultEnterView(
            MenuConfigurationContext menuContext,
            ILocalizer localizer,
            IViewNavigator viewNavigator)
        {
            InitializeComponent();
            TopGrid.PointerPressed += TopGridOnPointerPressed;
            
            Init(
                menuContext: menuContext,
                localizer: localizer,
                viewNavigator: viewNavigator);
        }
        
        #endregion
        
        #region *** Init Methods ***

        /// <summary>
        /// Takes a list copy of the configured menus, so later changes to the context are not seen.
        /// `LoadToolbarMenus` runs last because it needs `_l` and `_menuItems` set.
        /// </summary>
        public void Init(
            MenuConfigurationContext menuContext,
            ILocalizer localizer,
            IViewNavigator viewNavigator)
        {
            this._l = localizer;
            this._menuItems = menuContext.Menus.ToList();
            this._debounce = new Debounce(500);
            this._viewNavigator = viewNavigator;
            this._viewNavigator.PropertyChanged += OnNavigatorPropertyChanged;
            LoadToolbarMenus();
        }

        #endregion
        
        private void TopGridOnPointerPressed(object? sender, PointerPressedEventArgs e)
        {
            // With no main window found, nothing happens.
            var mainWindow = Application.Current!.ApplicationLifetime.GetMainWindow();

            mainWindow?.BeginMoveDrag(e);
        }

        private void SerachMenuKeyUp(object? sender, KeyEventArgs e)
        {
            // Passes the whole box text on every key release; the debounce in `OnSerachMenu`
            // coalesces rapid typing.
            OnSerachMenu(((TextBox)sender!).Text);
        }

        #region *** Properties ***

        public MenuItemViewModel LogoMenus
        {
            get => GetValue(LogoMenusProperty);
            set => SetValue(LogoMenusProperty, value);
        }
        public ObservableCollection<MenuItemViewModel> ToolbarMenus
        {
            get => GetValue(ToolbarMenusProperty);
            set => SetValue(ToolbarMenusProperty, value);
        }
        public ObservableCollection<MenuItemViewModel> TopUtilityMenus
        {
            get => GetValue(TopUtilityMenusProperty);
            set => SetValue(TopUtilityMenusProperty, value);
        }
        public ObservableCollection<MenuItemViewModel> UserButtonsMenus
        {
            get => GetValue(UserButtonsMenusProperty);
            set => SetValue(UserButtonsMenusProperty, value);
        }

        public bool IsExpanedSideBar
        {
            get => GetValue(IsExpanedSideBarProperty);
            set => SetValue(IsExpanedSideBarProperty, value);
        }
        public ObservableCollection<KeyValueGroup>? SidebarMenus
        {
            get => GetValue(SidebarMenusProperty);
            set => SetValue(SidebarMenusProperty, value);
        }
        public PageViewModelBase CurrentPage
        {
            get => GetValue(CurrentPageProperty);
            set => SetValue(CurrentPageProperty, value);
        }

        #endregion

        /// <summary>
        /// The type string goes through `Enum.TryParse`, which matches enum names case-sensitively
        /// and also accepts numeric strings. Each case returns a new command whose parameter is the
        /// clicked view model.
        /// </summary>
        private IRelayCommand? GetRelayCommand(string commandType, string title)
        {
            if (!Enum.TryParse(commandType, out MenuClickCommandType result))
            {
                return null;
            }

            switch (result)
            {
                case MenuClickCommandType.SetMenuActive:
                    return new RelayCommand<MenuItemViewModel>(async menuItem =>
                    {
                        // If the entry is already active, `SetMenuActive` returns early, yet the
                        // sidebar is still reloaded, so clicking the active toolbar entry rebuilds
                        // its sidebar.
                        SetMenuActive(menuItem, callBeforeActivedItem: () => ToolbarMenus?.FirstOrDefault(x => x.IsActive));
                        await LoadSidebarMenus(menuItem);
                    });
                case MenuClickCommandType.SetMenuActiveWithConfirm:
                    return new RelayCommand<MenuItemViewModel>(async menuItem =>
                    {
                        // Looks for the previously active entry across every sidebar group.
                        SetMenuActive(menuItem, callBeforeActivedItem: () => SidebarMenus?.SelectMany(g => g.Items).FirstOrDefault(x => x.IsActive));

                        // Entries without a parameter only change highlight: no navigation, and
                        // `_lastSubMenuItem` stays as it was.
                        if (menuItem?.CommandParameter is null) return;
                        
                        if (_lastSubMenuItem is not null && _lastSubMenuItem.IsAlertWhenExit && !_isSwitchTopMenu)
                        {
                            string msg = $"是否切换到 \"{menuItem.Text}\" 页面?";

                            // Clicking the entry already open uses the re-entry wording instead.
                            if (_lastSubMenuItem.Key == menuItem.Key)
                            {
                                msg = $"是否重新进入 \"{menuItem.Text}\" 页面?";
                            }
                            
                            var result = await MessageBox.ShowOverlayAsync(msg, "提示", null, MessageBoxIcon.None, MessageBoxButton.OKCancel);
                            if (result == MessageBoxResult.Cancel)
                            {
                                // Cancel undoes the highlight swap that `SetMenuActive` made
                                // above.
                                menuItem.IsActive = false;
                                _lastSubMenuItem.IsActive = true;
                                return;
                            }
                        }
                        
                        // Recorded before navigating, so the next click checks this entry's alert
                        // flag.
                        _lastSubMenuItem = menuItem;
                        
                        _viewNavigator.NavigateTo(new NavigateParams(
                            commandParameter: menuItem.CommandParameter!, 
                            title: title, 
                            isOpenOnceInTabbed: menuItem.IsOpenOnceInTabbed,
                            isAlertWhenExit: menuItem.IsAlertWhenExit,
                            menuItem: menuItem));
                    });
                case MenuClickCommandType.SwitchLanguage:
                    return new RelayCommand<MenuItemViewModel>(menuItem =>
                    {
                        // Matches the parameter against each culture's IETF tag; with no match or
                        // a null parameter it falls back to the thread's culture. Rebuilding the
                        // header then reactivates the first toolbar entry and reloads its sidebar
                        // in the new language.
                        _l.CurrentCulture = _l.AvailableCultures.FirstOrDefault(f => f.IetfLanguageTag == menuItem?.CommandParameter) ?? Thread.CurrentThread.CurrentCulture;
                        LoadToolbarMenus();
                    });
                case MenuClickCommandType.SwitchDarkMode:
                    return new RelayCommand<MenuItemViewModel>(menuItem =>
                    {
                        if (Application.Current is null) return;
                        
                        // Only "Dark" selects the dark variant; null and any other value give
                        // Default.
                        Application.Current.RequestedThemeVariant = menuItem?.CommandParameter switch
                        {
                            "Default" => ThemeVariant.Default,
                            "Dark" => ThemeVariant.Dark,
                            _ => ThemeVariant.Default,
                        };
                    });
                case MenuClickCommandType.OpenURL:
                    return new RelayCommand<MenuItemViewModel>(menuItem =>
                    {
                        string url = menuItem?.CommandParameter!;
                        // With shell execute on, the system opens the parameter using its
                        // associated handler.
                        Process.Start(new ProcessStartInfo() { FileName = url, UseShellExecute = true });
                    });
                case MenuClickCommandType.SidebarExpandedOrCollapse:
                    // The parameter is ignored; any item with this type toggles the sidebar.
                    return new RelayCommand<MenuItemViewModel>(menuItem => IsExpanedSideBar = !IsExpanedSideBar);
                case MenuClickCommandType.NavigateTo:
                    // Navigates without changing highlights, without a prompt and without updating
                    // `_lastSubMenuItem`.
                    return new RelayCommand<MenuItemViewModel>(async menuItem => _viewNavigator.NavigateTo(new NavigateParams(
                        commandParameter: menuItem.CommandParameter!, 
                        title: title, 
                        isOpenOnceInTabbed: menuItem.IsOpenOnceInTabbed,
                        isAlertWhenExit: menuItem.IsAlertWhenExit,
                        menuItem: menuItem)));
                case MenuClickCommandType.CloseWindow:
                    return new RelayCommand<MenuItemViewModel>(menuItem =>
                    {
                        var mainWindow = Application.Current!.ApplicationLifetime.GetMainWindow();
                        mainWindow?.Close();
                    });
                case MenuClickCommandType.ToggleMaximize:
                    return new RelayCommand<MenuItemViewModel>(menuItem =>
                    {
                        var mainWindow = Application.Current!.ApplicationLifetime.GetMainWindow();

                        if (mainWindow is Window wnd)
                        {
                            // Normal goes to full screen; full screen and maximized both return to
                            // Normal.
                            wnd.WindowState = wnd.WindowState switch
                            {
                                WindowState.Normal => WindowState.FullScreen,
                                WindowState.FullScreen => WindowState.Normal,
                                WindowState.Maximized => WindowState.Normal,
                            };

                            // Finds the user button by the clicked item's key, so the icon changes
                            // on the instance shown in the header.
                            var userButton = UserButtonsMenus.FirstOrDefault(t => t.Key == menuItem.Key);
                        
                            if (userButton != null)
                            {
                                // Picks one of two geometries according to whether the new state
                                // is full screen.
                                if (wnd.WindowState != WindowState.FullScreen)
                                    userButton.Icon = StreamGeometry.Parse("M444.3 539.9L202 782.2 199.8 563c0-16.5-13.5-30-30-30s-30 13.5-30 30l2.2 285.1c0 8.8 3.8 16.7 9.8 22.2 5.5 6 13.4 9.8 22.2 9.8h295.6c16.5 0 30-13.5 30-30s-13.5-30-30-30H248.9l237.8-237.8c11.7-11.7 11.7-30.8 0-42.4-11.6-11.6-30.7-11.6-42.4 0zM578.1 488l242.3-242.3 2.2 219.2c0 16.5 13.5 30 30 30s30-13.5 30-30l-2.2-285.1c0-8.8-3.8-16.7-9.8-22.2-5.5-6-13.4-9.8-22.2-9.8H552.8c-16.5 0-30 13.5-30 30s13.5 30 30 30h220.7L535.7 445.6c-11.7 11.7-11.7 30.8 0 42.4 11.7 11.7 30.8 11.7 42.4 0z");
                                else
                                    userButton.Icon = StreamGeometry.Parse("M449.92 543.36C449.92 520.96 431.36 512 410.24 512L97.92 512c-17.92 0-32 14.08-32 32 0 17.92 14.08 32 32 32l242.56 0-267.52 267.52c-12.16 12.16-12.16 31.36 0 43.52 12.16 12.16 31.36 12.16 43.52 0l269.44-269.44 0 246.4c0 17.920 14.08 32 32 32 17.92 0 32-14.08 32-32l0-320M865.92 384 622.72 384l267.52-267.52c12.16-12.16 12.16-31.36 0-43.52-12.16-12.16-31.36-12.16-43.52 0L577.92 342.4 577.92 96C577.92 78.08 563.2 64 545.92 64c-17.92 0-32 14.08-32 32l0 320c0 0.64 0.64 1.28 0.64 1.92 0 8.32 2.56 16.64 8.96 22.4C531.2 448.64 542.72 451.2 552.96 448l312.32 0c17.92 0 32-14.08 32-32C897.92 398.08 883.2 384 865.92 384z");

                                // Clearing and re-adding the same items raises Reset and Add
                                // notifications, so bound item controls are rebuilt and read
                                // `Icon` again.
                                var userButtons = UserButtonsMenus.ToList();
                                UserButtonsMenus.Clear();
                                foreach (var button in userButtons)
                                    UserButtonsMenus.Add(button);
                            }
                        }
                    });
                case MenuClickCommandType.MinimizeWindow:
                    return new RelayCommand<MenuItemViewModel>(menuItem =>
                    {
                        var mainWindow = Application.Current!.ApplicationLifetime.GetMainWindow();

                        if (mainWindow is Window wnd)
                        {
                            // An already minimized window is left as it is.
                            if (wnd.WindowState != WindowState.Minimized)
                                wnd.WindowState = WindowState.Minimized;
                        }
                    });
                default:
                    // Enum values without a case yield no command.
                    return null;
            }
        }
        
        private void OnNavigatorPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other navigator property changes are ignored.
            if (e.PropertyName == nameof(_viewNavigator.CurrentPage))
            {
                CurrentPage = _viewNavigator.CurrentPage;
            }
        }

        /// <summary>
        /// Builds new header collections on every call, taking items whose configured Group is
        /// "Toolbar", "TopUtility" or "UserButtons"; items in other groups appear only as children.
        /// Because the instances are new, `_lastTopMenuItem` may afterwards point at an entry no
        /// longer in `ToolbarMenus`, which `LoadSidebarMenus` handles.
        /// </summary>
        private void LoadToolbarMenus()
        {
            #region Logo

            // The logo's caption is the localized "AppName" and its click toggles the sidebar.
            this.LogoMenus = new MenuItemViewModel(_l["AppName"])
            {
                Key = "LogoButton",
                IsActive = false,
                Icon = StreamGeometry.Parse("M9.69812 8.08316C8.68743 7.69483 7.69462 8.68766 8.08297 9.69834L10.0021 14.6928C10.5861 16.2128 11.7872 17.4138 13.3071 17.9979L18.3018 19.917C19.3125 20.3053 20.3053 19.3125 19.917 18.3018L17.9978 13.3072C17.4138 11.7873 16.2127 10.5862 14.6927 10.0022L9.69812 8.08316ZM11.4023 14.1548L9.68474 9.68493L14.1547 11.4024C15.2782 11.834 16.1659 12.7218 16.5976 13.8452L18.3152 18.3152L13.8451 16.5977C12.7217 16.166 11.8339 15.2783 11.4023 14.1548Z M14 2C7.37258 2 2 7.37258 2 14C2 20.6274 7.37258 26 14 26C20.6274 26 26 20.6274 26 14C26 7.37258 20.6274 2 14 2ZM13 3.547V4.25C13 4.66421 13.3358 5 13.75 5C14.1642 5 14.5 4.66421 14.5 4.25V3.5117C19.7334 3.75704 23.9649 7.83364 24.453 13H23.75C23.3358 13 23 13.3358 23 13.75C23 14.1642 23.3358 14.5 23.75 14.5H24.4883C24.2351 19.9011 19.9011 24.2351 14.5 24.4883V23.75C14.5 23.3358 14.1642 23 13.75 23C13.3358 23 13 23.3358 13 23.75V24.453C7.83364 23.9649 3.75704 19.7334 3.5117 14.5H4.25C4.66421 14.5 5 14.1642 5 13.75C5 13.3358 4.66421 13 4.25 13H3.547C4.01946 7.99921 7.99921 4.01946 13 3.547Z"),
                CommandParameter = "SidebarExpandedOrCollapse",
                MenuClickCommand = GetRelayCommand(MenuClickCommandType.SidebarExpandedOrCollapse.ToString(), _l["AppName"])
            };

            #endregion
            
            #region Toolbars

            var toolbarMenuItems = _menuItems.Where(x => x.Group == "Toolbar").Select(this._menuItemToViewModel);
            this.ToolbarMenus = new ObservableCollection<MenuItemViewModel>(toolbarMenuItems);

            #endregion

            #region TopUtilityMenus

            var topUtilityMenuItems = _menuItems.Where(x => x.Group == "TopUtility").Select(this._menuItemToViewModel);
            this.TopUtilityMenus = new ObservableCollection<MenuItemViewModel>(topUtilityMenuItems);

            #endregion
            
            #region UserButtonsMenus

            var userButtonsMenuItems = _menuItems.Where(x => x.Group == "UserButtons").Select(this._menuItemToViewModel);
            this.UserButtonsMenus = new ObservableCollection<MenuItemViewModel>(userButtonsMenuItems);

            #endregion
            
            // Requires at least one Toolbar item; indexing an empty collection throws.
            // `LoadSidebarMenus` is not awaited, so if it shows a prompt, the rest of it runs
            // after this method returns.
            this.ToolbarMenus[0].IsActive = true;
            LoadSidebarMenus(this.ToolbarMenus[0]);
        }
        
        private async Task LoadSidebarMenus(MenuItemViewModel menuItem)
        {
            // Leaving a page flagged IsAlertWhenExit asks first. On Cancel, the previous top and
            // sidebar highlights are restored and the sidebar keeps its entries. This assumes
            // _lastTopMenuItem was set whenever _lastSubMenuItem was.
            if (this._lastSubMenuItem is not null && this._lastSubMenuItem.IsAlertWhenExit)
            {
                // The toolbar entry is already marked active; Cancel below clears it again.
                var result = await MessageBox.ShowOverlayAsync($"是否切换到 \"{menuItem.Text}\" 菜单?", "提示", null, MessageBoxIcon.None, MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.Cancel)
                {
                    menuItem.IsActive = false;
                    // After a language switch the header was rebuilt: the entries that stay are
                    // found again in it by key, and the sidebar is rebuilt in the new culture.
                    if (!ToolbarMenus.Contains(_lastTopMenuItem!))
                    {
                        _lastTopMenuItem = ToolbarMenus.First(x => x.Key == _lastTopMenuItem!.Key);
                        _originalSidebarMenus = this.SidebarMenus = ParseGroupDictionary(_menuItems.First(x => x.Key == _lastTopMenuItem.Key).Items.Select(_menuItemToViewModel));
                        _lastSubMenuItem = SidebarMenus!.SelectMany(g => g.Items).First(x => x.Key == _lastSubMenuItem!.Key);
                    }
                    _lastTopMenuItem!.IsActive = true;
                    _lastSubMenuItem!.IsActive = true;
                    return;
                }
            }
            
            // Recorded before rebuilding, so a later cancel restores this entry.
            _lastTopMenuItem = menuItem;
            // The sidebar comes from the configuration item matched by key, not from
            // `menuItem.Items`; with no match the sidebar becomes null.
            var items = _menuItems.FirstOrDefault(x => x.Key == menuItem?.Key)?.Items;
            _originalSidebarMenus = this.SidebarMenus = ParseGroupDictionary(items?.Select(_menuItemToViewModel));

            // The first child is taken from the header instance's children, whose group and key
            // are used below to find the sidebar instance.
            var firstMenuBtn = menuItem?.Items?.FirstOrDefault();
            MenuItemViewModel? firstSubMenu = null;
            
            _isSwitchTopMenu = true;
            
            if (firstMenuBtn is null)
            {
                // With no children an empty placeholder page is opened, and clearing
                // `_lastSubMenuItem` stops later switches from prompting.
                this._viewNavigator.NavigateTo(new NavigateParams(
                    commandParameter: "PAGEBASE.EMPTY", 
                    title: "未知", 
                    isOpenOnceInTabbed: false,
                    isAlertWhenExit: false,
                    menuItem: null));
                _lastSubMenuItem = null;
            }
            else
            {
                // Run with the sidebar's own instance of that entry, so that the entry recorded as
                // open is the one shown.
                firstMenuBtn.MenuClickCommand?.Execute(SidebarMenus?.SelectMany(g => g.Items).FirstOrDefault(t => t.Key == firstMenuBtn.Key));
            }

            // Reset after the command's synchronous part, so only the automatic first open skips
            // the prompt.
            _isSwitchTopMenu = false;
            
            if (menuItem is not null)
            {
                // Highlights the sidebar instance with the first child's group and key, which also
                // covers command types that do not set highlights themselves.
                firstSubMenu = SidebarMenus?.FirstOrDefault(g => g.GroupName == firstMenuBtn.Group)?.Items?.FirstOrDefault(t => t.Key == firstMenuBtn?.Key);
                if (firstSubMenu is not null) firstSubMenu.IsActive = true;
            }
        }

        /// <summary>
        /// After the debounce delay, keeps entries whose text contains the keywords, ignoring case,
        /// and regroups them. Null or empty keywords keep every entry, since every string contains
        /// "". Groups with no match vanish. For example, groups A {Orders, Order Items} and B
        /// {Users} with "order" leave only A with both entries. The entries are the same instances
        /// as in the original, so highlights survive filtering.
        /// </summary>
        public void OnSerachMenu(string? keywords)
        {
            _debounce.Trigger(() =>
            {
                var menuItems = _originalSidebarMenus?.SelectMany(x => x.Items).ToList();
                menuItems = menuItems?.Where(x => x.Text.Contains(keywords ?? string.Empty, StringComparison.InvariantCultureIgnoreCase)).ToList();
                
                this.SidebarMenus = ParseGroupDictionary(menuItems);
            });
        }

        private ObservableCollection<KeyValueGroup>? ParseGroupDictionary(IEnumerable<MenuItemViewModel>? menuItems)
        {
            // Groups come out in order of first appearance; a null group name becomes "UNGROUPED",
            // and null input gives null.
            return menuItems?.GroupBy(x => x.Group).Select(g => new KeyValueGroup()
            {
                GroupName = g.Key ?? "UNGROUPED",
                Items = new ObservableCollection<MenuItemViewModel>(g)
            }).ToObservableCollection();
        }
        
        private void SetMenuActive(MenuItemViewModel? menuItem, Func<MenuItemViewModel?> callBeforeActivedItem)
        {
            // Does nothing for null or an already active entry, and in that case the callback is
            // never run.
            if (menuItem is null || menuItem.IsActive) return;

            // Runs before the new entry is activated, so it returns the previous active entry and
            // not the new one.
            var active = callBeforeActivedItem.Invoke();
            if (active is not null) active.IsActive = false;

            menuItem.IsActive = true;
        }
    }
}
