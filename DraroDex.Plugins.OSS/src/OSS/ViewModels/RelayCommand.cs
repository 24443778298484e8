/*
 * Adapts a pair of delegates to the WPF ICommand interface. CanExecuteChanged forwards to
 * CommandManager.RequerySuggested, so WPF re-queries enablement on its own. The non-generic
 * subclass fixes T to object.
 */
using System;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// ICommand over two delegates. The callers pass canExecute first, then execute.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Predicate<T> _CanExecute;
        private readonly Action<T> _Execute;

        public RelayCommand(Predicate<T> canExecute, Action<T> execute)
        {
            _CanExecute = canExecute;
            // execute is required. canExecute may be null, and CanExecute then reports the command
            // as always enabled.
            _Execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A parameter that is not a T, null included, is passed on as default(T). For example,
            // a RelayCommand<int> given a string sees 0.
            return _CanExecute == null || _CanExecute(parameter is T value ? value : default(T));
        }

        public void Execute(object parameter)
        {
            // Uses the same parameter conversion as CanExecute.
            _Execute(parameter is T value ? value : default(T));
        }
    }

    /// <summary>
    /// RelayCommand whose delegates take no typed parameter.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Predicate<object> canExecute, Action<object> execute) : base(canExecute, execute)
        {
        }
    }
}
