using System;
using System.ComponentModel;
using System.Drawing;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// OK/Cancel of a selector dialog (<see cref="SelectorBaseView"/>) over a table whose current
    /// row is the choice. OK needs a current row; a handler of <see cref="ExecutingOkCommand"/>
    /// may still refuse it.
    /// </summary>
    public class SelectorBaseViewDialogViewModel : DialogViewModel
    {
        public SelectorBaseViewDialogViewModel(IBaseGridViewModel table)
        {
            Table = table;
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
            if (table is ICurrent current)
                current.CurrentChanged += (s, e) => NotifyCommands();
        }

        /// <summary>
        /// Raised before the dialog closes with OK; setting Cancel keeps it open.
        /// </summary>
        public event EventHandler<CancelEventArgs> ExecutingOkCommand;

        public IBaseGridViewModel Table { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// The icon of the dialog; settable by whoever opens it, from any image.
        /// </summary>
        public new Image IconBitmap
        {
            get => base.IconBitmap;
            set => base.IconBitmap = value == null ? null : value as Bitmap ?? new Bitmap(value);
        }

        protected virtual bool CanExecuteOkCommand()
        {
            return (Table as ICurrent)?.Current != null;
        }

        private void ExecuteOkCommand()
        {
            var e = new CancelEventArgs();
            ExecutingOkCommand?.Invoke(this, e);
            if (!e.Cancel)
                Close(true);
        }
    }
}
