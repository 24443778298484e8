/*
 * Wraps an inner command, either the one passed in or one built from delegates, and adds a
 * caption, an image and a parameter that raise PropertyChanged through SetProperty. CanExecute and
 * Execute forward to the inner command. The inner command's CanExecuteChanged is raised again with
 * this object as sender, so bound controls listen only here.
 */
using System;
using System.Drawing;

using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A command with a caption, an image and a parameter, for buttons and menu items. It either
    /// wraps another command or is made of delegates.
    /// </summary>
    public class UiCommand : PropertyChangedNotifier, ICommand, IRaiseCanExecuteChanged
    {
        private readonly System.Windows.Input.ICommand _command;
        private string _text;
        private Image _image;
        private object _parameter;

        public UiCommand(System.Windows.Input.ICommand command)
        {
            _command = command ?? throw new ArgumentNullException(nameof(command));
            // The lambda captures this object, so the inner command keeps it reachable while the
            // subscription lasts.
            _command.CanExecuteChanged += (s, e) => OnCanExecuteChanged();
        }

        public UiCommand(Action execute, Func<bool> canExecute = null)
            : this(new HardCommand(execute, canExecute))
        {
        }

        public event EventHandler CanExecuteChanged;

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public Image Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        /// <summary>
        /// Parameter the bound controls pass when they run the command.
        /// </summary>
        public object Parameter
        {
            get => _parameter;
            set => SetProperty(ref _parameter, value);
        }

        public virtual bool CanRaiseCanExecuteChanged => true;

        public virtual bool CanExecute(object parameter)
        {
            return _command.CanExecute(parameter);
        }

        public virtual void Execute(object parameter)
        {
            _command.Execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            // An inner command that can raise its own notice is asked to, and the handler attached
            // in the constructor relays it here. Raising directly as well would notify listeners
            // twice.
            if (_command is IRaiseCanExecuteChanged inner)
                inner.RaiseCanExecuteChanged();
            else
                OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
