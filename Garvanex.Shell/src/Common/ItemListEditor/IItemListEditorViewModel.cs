/*
 * Two-list editor contract over a BindingList of ItemListEditorGridItem rows. GetIsSelected and
 * GetIsAvailable answer per index, SelectLeft and SelectRight take index lists, and AddCommand and
 * RemoveCommand are exposed beside them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.Common.ItemListEditor
{
    public interface IItemListEditorViewModel
    {
        BindingList<ItemListEditorGridItem> GridItems { get; }
        ICommand AddCommand { get; }
        ICommand RemoveCommand { get; }
        bool GetIsSelected(int index);
        bool GetIsAvailable(int index);

        void SelectLeft(IList<int> indexes);
        void SelectRight(IList<int> indexes);
    }
}
