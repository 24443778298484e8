/*
 * Two-list resource picker contract. Resources holds the items, GetIsAvailable and GetIsSelected
 * answer per index, SelectLeft and SelectRight take lists of indexes, and AddCommand and
 * RemoveCommand are exposed alongside them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.Common
{
    public interface IResourceSelectorViewModel
    {
        BindingList<IResource> Resources { get; }

        ICommand AddCommand { get; }
        ICommand RemoveCommand { get; }

        bool GetIsAvailable(int index);
        bool GetIsSelected(int index);

        void SelectLeft(IList<int> indexes);
        void SelectRight(IList<int> indexes);
    }
}
