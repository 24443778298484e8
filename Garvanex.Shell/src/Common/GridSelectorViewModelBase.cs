using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// View model of a grid selector dialog (GridSelectorViewBase): the rows, the current row, and
    /// OK/Cancel. OK closes the dialog with the current row chosen; Edit and Delete stay null (their
    /// buttons are hidden) unless a subclass sets them.
    /// </summary>
    public class GridSelectorViewModelBase<T> : DialogViewModel, ICurrent
    {
        private T _current;

        public GridSelectorViewModelBase()
        {
            Items = new BindingList<T>();
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
        }

        public event EventHandler CurrentChanged;

        public BindingList<T> Items { get; }

        public bool IsMultiSelect { get; protected set; }

        public T Current
        {
            get => _current;
            set
            {
                if (!SetField(ref _current, value))
                    return;
                CurrentChanged?.Invoke(this, EventArgs.Empty);
                NotifyCommands();
            }
        }

        object ICurrent.Current
        {
            get => Current;
            set => Current = value is T item ? item : default;
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand EditCommand { get; protected set; }

        public ICommand DeleteCommand { get; protected set; }

        /// <summary>
        /// Actions the selector offers beside OK and Cancel; those of type Create make the create button.
        /// </summary>
        public IList<UserAction> Actions { get; } = new List<UserAction>();

        public virtual void ExecuteOkCommand()
        {
            Close(true);
        }

        protected virtual bool CanExecuteOkCommand()
        {
            return Current != null;
        }
    }
}
