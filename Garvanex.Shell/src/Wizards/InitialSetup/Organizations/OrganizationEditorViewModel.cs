/*
 * Holds the editable copy of one organization row's title and drives load, validate, save and
 * cancel. Assigning TableItem starts each edit: a null value raises NewItem so a subscriber can
 * supply a row, then Read copies IsNew and Title and resets change tracking. ApplyCommand checks
 * the non-blank Title rule; on success it writes Title back, raises Saved and rereads the row,
 * otherwise it raises a validation error and saves nothing. CancelCommand only raises Cancelled
 * with the current row.
 */
using System;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    public class OrganizationEditorViewModel : ChangeableViewModel
    {
        private OrganizationTableItem _tableItem;
        
        private string _title;

        public OrganizationEditorViewModel()
        {
            Validation = ValidationType.SetDataError;

            // Whitespace-only titles fail too: "   " is rejected just like null or empty.
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
                x => Resources.OrganizationEditorViewModel_TitleField_Error);
            ICommand command;
            ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
            RegisterCommand(command = ApplyCommand);
            CancelCommand = new HardCommand(ExecuteCancelCommmand);
            RegisterCommand(command = CancelCommand);

            // IsNew's private setter raises no notification itself; Read sets it and then calls
            // NotifyProperties, and the view's IsNew binding uses the new value.
            RegisterProperty<OrganizationEditorViewModel, bool>(x => x.IsNew);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Update runs only when SetField reports a real change, so assigning the same
                // title twice triggers it once.
                if (PropertyChangedNotifier.SetField(ref _title, value)) Update();
            }
        }

        public OrganizationTableItem TableItem
        {
            get
            {
                return _tableItem;
            }
            set
            {
                OrganizationTableItem item = value;
                // A NewItem subscriber must put a row into args.Item; if none does, item stays
                // null and Read fails when it dereferences it.
                if (item == null)
                {
                    var args = new EditItemEventArgs();
                    OnNewItem(args);
                    item = args.Item;
                }
                _tableItem = item;
                Read();
            }
        }

        public bool IsNew { get; private set; }

        public ICommand ApplyCommand { get; }

        public ICommand CancelCommand { get; }

        public event EventHandler<EditItemEventArgs> Cancelled;
        public event EventHandler<EditItemEventArgs> NewItem;
        public event EventHandler<EditItemEventArgs> Saved;

        protected virtual void OnCancelled(EditItemEventArgs e)
        {
            EventHandler<EditItemEventArgs> handler = Cancelled;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnNewItem(EditItemEventArgs e)
        {
            EventHandler<EditItemEventArgs> handler = NewItem;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnSaved(EditItemEventArgs e)
        {
            EventHandler<EditItemEventArgs> handler = Saved;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Always true, so Apply stays enabled and the Title check happens only when the command
        /// executes.
        /// </summary>
        private bool CanExecuteApplyCommand()
        {
            return true;
        }

        public class EditItemEventArgs : EventArgs
        {
            public EditItemEventArgs(OrganizationTableItem item = null)
            {
                Item = item;
            }

            public OrganizationTableItem Item { get; set; }
        }

        private void ExecuteApplyCommand()
        {
            if (Validate())
            {
                Save();
                return;
            }

            RaiseValidationError();
        }

        private void ExecuteCancelCommmand()
        {
            OnCancelled(new EditItemEventArgs(_tableItem));
        }

        private void Read()
        {
            IsNew = _tableItem.IsNew;
            Title = _tableItem.Title;

            // Clears tracked changes so values just loaded from the row do not count as user
            // edits.
            ResetChanges();
            this.NotifyProperties();
            UpdateState();
        }

        private void Save()
        {
            _tableItem.Title = Title;
            // Saved is raised before Read, so the reread picks up any change a handler makes to
            // the row, such as clearing IsNew, and resets Title's changed state.
            OnSaved(new EditItemEventArgs(_tableItem));
            Read();
        }
    }
}
