using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Picker of one server object. When editable, objects of the given kinds can be created from it
    /// (its Create actions), and the current one edited or deleted; the list is read again after each.
    /// A default surrogate row (such as "none") is neither edited nor deleted.
    /// </summary>
    public class EditableCsObjectSelectorViewModel<T> : GridSelectorViewModelBase<T> where T : class, ICSObject
    {
        private readonly Func<IEnumerable<T>> _getObjects;
        private readonly IList<CSObjectTypes> _newObjectTypes;

        public EditableCsObjectSelectorViewModel(bool isEditable, Func<IEnumerable<T>> getObjectsDelegate, IList<CSObjectTypes> newObjectTypes)
        {
            _getObjects = getObjectsDelegate ?? throw new ArgumentNullException(nameof(getObjectsDelegate));
            _newObjectTypes = newObjectTypes ?? new List<CSObjectTypes>();
            Fill();
            if (!isEditable)
            {
                return;
            }

            foreach (var objectType in _newObjectTypes.Where(x => x.GetCsObjectInfo().IsNewAllowed))
            {
                foreach (var parameters in objectType.CreateDefaultCsObjectCreationParameters())
                {
                    Actions.Add(new UserAction(() => ExecuteCreate(parameters)) { Text = parameters.Text, ActionType = UserActionType.Create });
                }
            }

            EditCommand = new UiCommand(ExecuteEditCommand, IsCurrentStored);
            DeleteCommand = new UiCommand(ExecuteDeleteCommand, IsCurrentStored);
        }

        /// <summary>
        /// Context of the objects created here (their server, for example).
        /// </summary>
        public ResourceContext Context { get; set; }

        private bool IsCurrentStored()
        {
            return Current != null && !(Current is ICsObjectSurrogate surrogate && surrogate.IsDefault);
        }

        private void ExecuteCreate(CsObjectCreationParameters parameters)
        {
            var result = Utils.CreateCSObject(parameters, Context);
            if (result != null && result.IsSuccess)
            {
                Reload(result.Id);
            }
        }

        private void ExecuteEditCommand()
        {
            if (Utils.EditCSObject(Current, Context).IsSuccess)
            {
                Reload(Current.Id);
            }
        }

        private async void ExecuteDeleteCommand()
        {
            if (await Utils.DeleteWithDependenciesAsync(Current))
            {
                Reload(0);
            }
        }

        private void Reload(int currentId)
        {
            Globals.CurrentSession.DataReader.Refresh(_newObjectTypes.ToArray());
            Fill();
            Current = Items.FirstOrDefault(x => x.Id == currentId);
        }

        private void Fill()
        {
            Items.Clear();
            foreach (var item in _getObjects())
            {
                Items.Add(item);
            }
        }
    }
}
