using System;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>
    /// Command made of delegates. Without a CanExecute delegate it can always run.
    /// </summary>
    public class HardCommand : ICommand, IRaiseCanExecuteChanged
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public HardCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public HardCommand(Action execute, Func<bool> canExecute = null)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));

            _execute = _ => execute();
            if (canExecute != null)
                _canExecute = _ => canExecute();
        }

        public event EventHandler CanExecuteChanged;

        public bool CanRaiseCanExecuteChanged => _canExecute != null;

        public virtual bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Runs the action unless CanExecute refuses it, so a page may run its own commands (a
        /// reload on load, a selector after a change) without checking their state first.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
