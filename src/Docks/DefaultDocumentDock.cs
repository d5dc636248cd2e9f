/*
 * A document dock whose create command adds an empty document view model with a fixed title, then
 * makes it active and focused. Nothing is added while CanCreateDocument is false.
 */
using CommunityToolkit.Mvvm.Input;
using Dock.Model.Mvvm.Controls;
using JalvoZo.ViewModel;

namespace JalvoZo.Docks;

internal class DefaultDocumentDock : DocumentDock
{
    public DefaultDocumentDock()
    {
        CreateDocument = new RelayCommand(CreateNewDocument);
    }

    private void CreateNewDocument()
    {
        if (!CanCreateDocument)
        {
            return;
        }

        var document = new DefaultDocumentViewModel()
        {
            Title = "未命名",
            Text = "",
        };

        Factory?.AddDockable(this, document);
        Factory?.SetActiveDockable(document);
        Factory?.SetFocusedDockable(this, document);
    }
}
