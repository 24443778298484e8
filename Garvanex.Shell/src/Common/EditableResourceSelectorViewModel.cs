/*
 * Lets the user pick one resource from what getItems yields, a list the base selector also
 * receives. When editable, the constructor adds a create action for the given kind and enables
 * Edit and Delete while a row is current. Only on success of the Utils helper does Reload refresh
 * the session's data for that one kind, refill Items from getItems and pick the current row again
 * by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Picker of one resource of a kind whose objects, when editable, can also be created, edited
    /// and deleted from the dialog; the list is read again after an edit or delete.
    /// </summary>
    public class EditableResourceSelectorViewModel : SelectSingleResourceSelectorViewModel
    {
        private readonly Func<IEnumerable<IResource>> _getItems;
        private readonly CSObjectTypes _objectType;

        public EditableResourceSelectorViewModel(bool isEditable, Func<IEnumerable<IResource>> getItems, CSObjectTypes objectType)
            : base(getItems)
        {
            _getItems = getItems;
            _objectType = objectType;
            if (!isEditable)
            {
                return;
            }

            AddCreateAction(objectType);
            EditCommand = new UiCommand(ExecuteEditCommand, () => Current != null);
            DeleteCommand = new UiCommand(ExecuteDeleteCommand, () => Current != null);
        }

        private void ExecuteEditCommand()
        {
            if (Utils.EditCSObject(Current))
            {
                Reload(Current.Id);
            }
        }

        private async void ExecuteDeleteCommand()
        {
            if (await Utils.DeleteWithDependenciesAsync(Current))
            {
                // After a delete, Current becomes the row whose id is 0, or null when no row has
                // it.
                Reload(0);
            }
        }

        private void Reload(int currentId)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { _objectType });
            Items.Clear();
            foreach (var item in _getItems())
            {
                Items.Add(item);
            }

            Current = Items.FirstOrDefault(x => x.Id == currentId);
        }
    }
}
