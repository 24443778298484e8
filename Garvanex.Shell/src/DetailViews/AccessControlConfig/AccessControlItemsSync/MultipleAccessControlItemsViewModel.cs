/*
 * Drives a dialog that edits several access control items at once. SetItems fills a grid table
 * with cloned rows, one per object id, and marks the dialog unchanged. The editor page works on
 * the table's current row. Apply sends every changed row's trimmed title to the server in one
 * update request, and on success copies the title back into each row's resource. OK runs Apply and
 * closes only if it succeeds, while Cancel closes without writing. IsChanged and the commands'
 * enabled state all come from the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Grids;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync
{
    /// <summary>
    /// Dialog that edits several access control items (doors, zones, partitions, outputs) at once:
    /// the items in a grid, the current one in a details page; Apply and OK write the changed ones to
    /// the server in one request.
    /// </summary>
    public class MultipleAccessControlItemsViewModel : DialogViewModel
    {
        /// <summary>
        /// Starts at the enum's default value. The setter below only acts on a different value.
        /// </summary>
        private MultipleItemsViewType _activeViewType;

        public MultipleAccessControlItemsViewModel()
        {
            Caption = Resources.Caption_Import_access_control_items;
            // Any change to the row list calls Update, so commands and IsChanged are evaluated
            // again.
            AccessControlItemsTable.Items.ListChanged += (sender, args) => Update();
            // Apply needs both a change and valid rows. OK needs only valid rows: with nothing
            // changed, Apply returns true at once and the dialog closes.
            ApplyCommand = new HardCommand(() => Apply(), () => IsChanged && AccessControlItemsTable.IsValid);
            OkCommand = new HardCommand(ExecuteOkCommand, () => AccessControlItemsTable.IsValid);
            CancelCommand = new HardCommand(() => Close(false));
            // The dialog counts as changed exactly when at least one row reports a change.
            RegisterGetIsChangedDelegate(() => AccessControlItemsTable.Items.Any(x => x.IsChanged));
        }

        public event EventHandler<ViewChangedEventArgs<MultipleItemsViewType>> ActiveViewChanged;

        public event EventHandler<ViewChangedEventArgs<MultipleItemsGridViewType>> ActiveGridViewChanged;

        /// <summary>
        /// The items put in the dialog.
        /// </summary>
        public BindingList<IResource> AccessControlItems { get; } = new BindingList<IResource>();

        public AccessControlItemsGridViewModel AccessControlItemsTable { get; } = new AccessControlItemsGridViewModel();

        public Dictionary<MultipleItemsGridViewType, IValidatableGridViewModel> GridViewModelMap { get; } = new Dictionary<MultipleItemsGridViewType, IValidatableGridViewModel>();

        public Dictionary<MultipleItemsViewType, ChangeableViewModel> ViewModelMap { get; } = new Dictionary<MultipleItemsViewType, ChangeableViewModel>();

        public ICommand ApplyCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// The page shown; each page works on the items grid.
        /// </summary>
        public MultipleItemsViewType ActiveViewType
        {
            get => _activeViewType;
            set
            {
                if (_activeViewType == value)
                    return;

                _activeViewType = value;
                RaisePropertyChanged(nameof(ActiveViewType));
                ActiveViewChanged?.Invoke(this, new ViewChangedEventArgs<MultipleItemsViewType>(value));
                // The grid type is derived from the page: None gives None, and every other page
                // shows the access control item grid.
                ActiveGridViewChanged?.Invoke(this, new ViewChangedEventArgs<MultipleItemsGridViewType>(value == MultipleItemsViewType.None ? MultipleItemsGridViewType.None : MultipleItemsGridViewType.AccessControlItem));
            }
        }

        /// <summary>
        /// Puts the items in the dialog, each once.
        /// </summary>
        public void SetItems(IEnumerable<IResource> items)
        {
            AccessControlItems.Clear();
            AccessControlItemsTable.Items.Clear();
            // Duplicates by ObjectId keep the first occurrence. For example, items A(1), B(2),
            // A'(1) give rows for A and B. Each row holds a clone, so edits never touch the
            // objects in AccessControlItems.
            foreach (var item in items.GroupBy(x => x.ObjectId).Select(x => x.First()))
            {
                AccessControlItems.Add(item);
                AccessControlItemsTable.Items.Add(new AccessControlItemGridItem(AccessControlItemsTable.Validator, (IResource)item.Clone()));
            }

            // The first row becomes current. An empty list leaves it null, and the editor page
            // then disables itself.
            AccessControlItemsTable.Current = AccessControlItemsTable.Items.FirstOrDefault();
            // Runs after the rows are filled, so loading the items does not count as a change.
            ResetChanges();
        }

        /// <summary>
        /// Writes the changed items; false when the server refused them.
        /// </summary>
        public bool Apply()
        {
            // With nothing changed, Apply returns true without a request, which lets OK close the
            // dialog.
            var changed = AccessControlItemsTable.Items.Where(x => x.IsChanged).ToList();
            if (changed.Count == 0)
                return true;

            var request = new UpdateRequest();
            foreach (var row in changed)
            {
                // The request is built on a clone, so the row's resource keeps the old title until
                // the server accepts the change.
                var item = (IResource)row.Resource.Clone();
                // Surrounding spaces are removed before sending. For example, "  Door 1 " is sent
                // as "Door 1".
                item.Title = row.Title.Trim();
                request.UpdateRequestObjects.Add(item.ToUpdateRequestObject());
            }

            var result = Globals.CurrentSession.DataManager.UpdateObjects(request, DatabaseType.Config);
            // On an error no row is touched, so the changes remain and can be applied again.
            // Returning false keeps the dialog open.
            if (result.ErrorCode != UpdateResult.ResultCode.NoError)
            {
                DialogUtils.ShowError(CSException.GetErrorMessage(result.ErrorCode), result.ErrorMsg);
                return false;
            }

            // The rows now hold what the server holds.
            foreach (var row in changed)
            {
                // The trimmed title is written to both the row and its resource, so the grid shows
                // exactly what was sent.
                row.Resource.Title = row.Title = row.Title.Trim();
                row.Update();
            }

            // The dialog's state is recomputed only after every row is refreshed.
            UpdateState();
            return true;
        }

        private void ExecuteOkCommand()
        {
            // The dialog closes only when Apply succeeds. A failed write leaves it open with the
            // error shown.
            if (Apply())
                Close(true);
        }
    }
}
