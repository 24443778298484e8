/*
 * Connects a clickable control to a command. The target's public Click event is hooked through
 * reflection to OnClick, which checks CanExecute and runs the command, while RefreshState writes
 * CanExecute into the target's Enabled and Visible. The command is either given directly or read
 * from a view model through a property path, which is read again when the path changes unless the
 * binding is OneTime. CanExecuteChanged, and with OnPropertyChanged any view model notice, trigger
 * RefreshState on the target's thread.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Runs a command when the target raises Click, and drives the target's Enabled and/or
    /// Visible from the command's CanExecute, as the <see cref="BindingOptions"/> say.
    /// </summary>
    internal sealed class CommandBinding : BindingBase
    {
        /// <summary>
        /// Looked up once by reflection, so a delegate of whatever handler type the target's Click
        /// event has can be bound to OnClick.
        /// </summary>
        private static readonly MethodInfo ClickMethod =
            typeof(CommandBinding).GetMethod(nameof(OnClick), BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly BindingOptions _options;
        private readonly object _parameter;
        private readonly PropertyPath _commandPath;
        private readonly EventInfo _clickEvent;
        private readonly Delegate _clickHandler;
        private System.Windows.Input.ICommand _command;
        private bool _isExecuting;
        /// <summary>
        /// Set when RefreshState disabled the target only because it had no command, so the target
        /// is enabled again once a command arrives.
        /// </summary>
        private bool _isOffForNoCommand;

        public CommandBinding(object target, System.Windows.Input.ICommand command, BindingOptions options, object parameter)
            : this(target, (object) null, options, parameter)
        {
            SetCommand(command);
            RefreshState();
        }

        public CommandBinding(object target, object viewModel, LambdaExpression commandProperty, BindingOptions options)
            : this(target, viewModel, options, null)
        {
            _commandPath = new PropertyPath(viewModel, commandProperty);
            if ((options & BindingOptions.OneTime) == 0)
                _commandPath.Changed += (s, e) => OnTargetThread(ReadCommand);

            if ((options & BindingOptions.OnPropertyChanged) != 0 && viewModel is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += ViewModel_PropertyChanged;
            }

            ReadCommand();
        }

        private CommandBinding(object target, object source, BindingOptions options, object parameter)
            : base(target, source)
        {
            _options = options;
            _parameter = parameter;
            // The command decides whether a dialog closes: a button bound to one does not close its form by
            // itself (Mono closes a modal form as soon as a button sets its DialogResult, before the command runs).
            if (target is System.Windows.Forms.Button button)
                button.DialogResult = System.Windows.Forms.DialogResult.None;
            _clickEvent = target.GetType().GetEvent("Click", BindingFlags.Instance | BindingFlags.Public);
            if (_clickEvent?.EventHandlerType != null)
            {
                // A target without a public Click event gets no handler, so the binding only
                // drives its state.
                _clickHandler = Delegate.CreateDelegate(_clickEvent.EventHandlerType, this, ClickMethod);
                _clickEvent.AddEventHandler(target, _clickHandler);
            }
        }

        public System.Windows.Input.ICommand Command => _command;

        public override string SourceProperty => _commandPath?.Name;

        /// <summary>
        /// Applies the command's CanExecute to the target's Enabled and/or Visible. A target bound
        /// to no command is off, whatever the options, until a command arrives.
        /// </summary>
        public void RefreshState()
        {
            var canExecute = _command != null && !_isExecuting && _command.CanExecute(GetParameter());
            if ((_options & BindingOptions.Enabled) != 0)
                SetTargetProperty(Target, "Enabled", canExecute);
            else if (_command == null || _isOffForNoCommand)
            {
                // Without the Enabled option, having no command sets the flag and disables the
                // target. The next command clears the flag and enables the target once, after
                // which Enabled is left alone.
                _isOffForNoCommand = _command == null;
                SetTargetProperty(Target, "Enabled", _command != null);
            }
            // Visibility ignores _isExecuting, so a target stays visible while its command runs.
            if ((_options & BindingOptions.Visibility) != 0)
                SetTargetProperty(Target, "Visible", _command != null && _command.CanExecute(GetParameter()));
        }

        protected override void Detach()
        {
            if (_clickHandler != null)
                _clickEvent.RemoveEventHandler(Target, _clickHandler);
            if (Source is INotifyPropertyChanged notifier)
                notifier.PropertyChanged -= ViewModel_PropertyChanged;
            _commandPath?.Dispose();
            // Setting no command also removes the CanExecuteChanged handler.
            SetCommand(null);
        }

        private object GetParameter()
        {
            return _parameter ?? (_command as UiCommand)?.Parameter;
        }

        private void ReadCommand()
        {
            _commandPath.TryGetValue(out var command);
            // Any value that is not an ICommand is taken as no command.
            SetCommand(command as System.Windows.Input.ICommand);
            RefreshState();
        }

        private void SetCommand(System.Windows.Input.ICommand command)
        {
            if (_command != null)
                _command.CanExecuteChanged -= Command_CanExecuteChanged;

            _command = command;

            // A command bound once is asked once; later state changes are not followed.
            if (_command != null && (_commandPath != null || (_options & BindingOptions.OneTime) == 0))
                _command.CanExecuteChanged += Command_CanExecuteChanged;
        }

        private void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            OnTargetThread(RefreshState);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnTargetThread(RefreshState);
        }

        private void OnClick(object sender, EventArgs e)
        {
            // The command and parameter are read once, so CanExecute and Execute see the same
            // instance.
            var command = _command;
            var parameter = GetParameter();
            if (command == null || _isExecuting || !command.CanExecute(parameter))
                return;

            var disable = (_options & BindingOptions.DisableWhileExecuting) != 0;
            // _isExecuting is set only with DisableWhileExecuting. It then blocks re-entrant
            // clicks and makes RefreshState disable the target until Execute returns or throws.
            _isExecuting = disable;
            if (disable)
                RefreshState();
            try
            {
                command.Execute(parameter);
            }
            finally
            {
                if (disable)
                {
                    _isExecuting = false;
                    // The command may dispose this binding while it runs, in which case the target
                    // is not touched afterwards.
                    if (!IsDisposed)
                        RefreshState();
                }
            }
        }
    }
}
