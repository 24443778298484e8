/*
 * Turns a changeable view model that can apply its own changes into a dialog with OK, Cancel and
 * Apply commands. The constructor subscribes to the wrapped model's StateChanged event, so every
 * state change calls the dialog's Update. Apply is enabled only while the model reports changes.
 * OK refreshes the model, then either applies pending changes and closes with true, or closes with
 * false when nothing changed.
 */
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace Garvanex.Shell.Views.DetailViews.Channel {
    public class WrappedDialogViewModel<T> : DialogViewModel where T : ChangeableViewModel, IApplyChanges {
        private readonly T _viewModel;

        public WrappedDialogViewModel(T viewModel) {
            _viewModel = viewModel;
            _viewModel.StateChanged += ViewModelStateChanged;
            var okCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            OkCommand = okCommand;
            RegisterCommand(okCommand);
            var cancelCommand = new HardCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
            CancelCommand = cancelCommand;
            RegisterCommand(cancelCommand);
            var applyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
            ApplyCommand = applyCommand;
            RegisterCommand(applyCommand);
        }

        private bool CanExecuteApplyCommand() {
            // The result follows IsChanged, which is why the StateChanged subscription calls
            // Update.
            return _viewModel.IsChanged;
        }

        private void ExecuteApplyCommand() {
            _viewModel.ApplyChanges();
        }

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand ApplyCommand { get; private set; }

        public T ViewModel {
            get { return _viewModel; }
        }

        private void ViewModelStateChanged(object sender, System.EventArgs e) {
            Update();
        }

        protected void ExecuteOkCommand() {
            // The model is refreshed before IsChanged is read, and the branch below depends on
            // that value.
            _viewModel.Update();

            if (_viewModel.IsChanged) {
                // If ApplyChanges returns false the dialog stays open. Only a successful apply
                // closes it with true.
                if(!_viewModel.ApplyChanges())
                    return;
                Close(true);
            } else
                Close(false);
        }

        /// <summary>
        /// Always true, so OK stays enabled even when nothing changed. In that case it just closes
        /// with false.
        /// </summary>
        protected virtual bool CanExecuteOkCommand() {
            return true;
        }

        protected virtual void ExecuteCancelCommand() {
            Close(false);
        }

        protected virtual bool CanExecuteCancelCommand() {
            return true;
        }
    }
}
