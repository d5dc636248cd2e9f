/*
 * Builds the dock layout: a root dock holding one inner root dock, which holds a horizontal
 * proportional dock containing the document dock and a splitter. CreateLayout keeps the document
 * dock and the outer root in fields, and InitLayout exposes them through locator keys.
 * CreateLayout must therefore run first, or those lookups yield null.
 */
using Dock.Model.Controls;
using Dock.Model.Core;
using Dock.Avalonia.Controls;
using Dock.Model.Mvvm;
using Dock.Model.Mvvm.Controls;
using System.Collections.Generic;

namespace JalvoZo.Docks;

public class DefaultFactory : Factory
{
    private IRootDock? _rootDock;
    private IDocumentDock? _documentDock;

    /// <summary>
    /// Docks that this factory creates get the new-document command from DefaultDocumentDock.
    /// </summary>
    public override IDocumentDock CreateDocumentDock()
    {
        return new DefaultDocumentDock();
    }

    public override IRootDock CreateLayout()
    {
        // CanCreateDocument is false here, so the create command on this dock returns without
        // adding a document.
        var documentDock = new DefaultDocumentDock
        {
            Id = "Docks",
            Title = "Docks",
            IsCollapsable = true,
            Proportion = double.NaN,
            VisibleDockables = CreateList<IDockable>(),
            CanCreateDocument = false
        };

        var mainLayout = CreateRootDock();

        mainLayout.Title = "Default";
        mainLayout.IsCollapsable = false;
        mainLayout.VisibleDockables = CreateList<IDockable>
        (
            new ProportionalDock
            {
                Orientation = Dock.Model.Core.Orientation.Horizontal,
                IsCollapsable = false,
                VisibleDockables = CreateList<IDockable>
                (
                    documentDock,
                    new ProportionalDockSplitter()
                )
            }
        );
        mainLayout.ActiveDockable = mainLayout.VisibleDockables[0];

        var rootDock = CreateRootDock();

        rootDock.IsCollapsable = false;
        rootDock.VisibleDockables = CreateList<IDockable>(mainLayout);
        rootDock.ActiveDockable = mainLayout;
        rootDock.DefaultDockable = mainLayout;

        _documentDock = documentDock;
        _rootDock = rootDock;

        return rootDock;
    }

    public override void InitLayout(IDockable layout)
    {
        // These locators are set before base.InitLayout so that they already exist when it runs.
        // Each HostWindow lookup makes a new window.
        DockableLocator = new Dictionary<string, Func<IDockable?>>()
        {
            ["Root"] = () => _rootDock,
            ["Documents"] = () => _documentDock
        };

        HostWindowLocator = new Dictionary<string, Func<IHostWindow?>>()
        {
            [nameof(IDockWindow)] = () => new HostWindow()
        };

        base.InitLayout(layout);
    }
}
