using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Marker of every view model a view can bind to.
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged
    {
    }

    /// <summary>
    /// Base view model: property setters, a batch refresh (<see cref="Update"/>) that can be held
    /// back (<see cref="ISupportUpdate"/>), and commands whose CanExecute is re-asked on each refresh.
    /// </summary>
    public class ViewModel : PropertyChangedNotifierEx, IViewModel, ISupportUpdate
    {
        private readonly List<ICommand> _commands = new List<ICommand>();
        private int _suspendCount;
        private int _updating;
        private bool _updatePending;
        private bool _notifyAllPending;

        /// <summary>
        /// Raised at the start of every refresh, before the property and command notices, so
        /// handlers can recompute derived state first.
        /// </summary>
        public event EventHandler Updating;

        /// <summary>
        /// Raised at the end of every refresh.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// True while a refresh is held back by <see cref="SuspendUpdates"/>.
        /// </summary>
        public bool IsUpdateSuspended => _suspendCount > 0;

        /// <summary>
        /// True while a refresh raises its notices; StateChanged follows them.
        /// </summary>
        internal bool IsUpdating => _updating > 0;

        /// <summary>
        /// Refreshes the view model: raises Updating, notifies every property of the default
        /// group, re-asks the commands and raises StateChanged. While suspended the refresh is
        /// remembered and runs once on resume.
        /// </summary>
        public void Update()
        {
            if (_suspendCount > 0)
            {
                _updatePending = true;
                return;
            }

            _updatePending = false;
            _updating++;
            try
            {
                OnUpdating();
                NotifyGroup(true);
                if (_notifyAllPending)
                {
                    _notifyAllPending = false;
                    NotifyGroup(false);
                }
                NotifyCommands();
            }
            finally
            {
                _updating--;
            }

            OnStateChanged();
        }

        public void SuspendUpdates()
        {
            _suspendCount++;
        }

        public void ResumeUpdates(bool update)
        {
            if (_suspendCount == 0)
                return;

            if (--_suspendCount > 0)
                return;

            if (update || _updatePending)
                Update();
        }

        /// <summary>
        /// A full notification while refreshes are held back joins the refresh that runs on resume,
        /// so what is loaded after it in the same scope is announced too.
        /// </summary>
        protected override void NotifyProperties(bool notify = true)
        {
            if (notify && _suspendCount > 0)
            {
                _notifyAllPending = _updatePending = true;
                return;
            }

            base.NotifyProperties(notify);
        }

        /// <summary>
        /// Registers a command that is not exposed as a public property, so refreshes re-ask it
        /// too.
        /// </summary>
        protected void RegisterCommand(ICommand command)
        {
            if (command != null && !_commands.Contains(command))
                _commands.Add(command);
        }

        /// <summary>
        /// Asks every registered command and every public command property to announce its
        /// CanExecute state again.
        /// </summary>
        public void NotifyCommands()
        {
            var commands = GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 &&
                            typeof(System.Windows.Input.ICommand).IsAssignableFrom(p.PropertyType))
                .Select(p => p.GetValue(this))
                .Concat(_commands)
                .OfType<IRaiseCanExecuteChanged>()
                .Distinct()
                .ToList();

            foreach (var command in commands)
                command.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for it; returns whether it changed.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!PropertyChangedNotifier.SetField(ref field, value))
                return false;

            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Like <see cref="SetField{T}(ref T,T,string)"/>, then refreshes the whole view model, so
        /// everything computed from the property and the commands follow it.
        /// </summary>
        protected bool SetField2<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!SetField(ref field, value, propertyName))
                return false;

            Update();
            return true;
        }

        /// <summary>
        /// The same as <see cref="SetField2{T}"/>, under the name some view models use.
        /// </summary>
        protected bool SetProperty2<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetField2(ref field, value, propertyName);
        }

        /// <summary>
        /// The same as <see cref="SetProperty{T}(Func{T},Action{T},T,string)"/>, under the name some
        /// view models use.
        /// </summary>
        protected bool SetProperty2<T>(Func<T> getter, Action<T> setter, T value,
            [CallerMemberName] string propertyName = null)
        {
            return SetProperty(getter, setter, value, propertyName);
        }

        /// <summary>
        /// Recomputes the state of the view model and refreshes it.
        /// </summary>
        public virtual void UpdateState()
        {
            Update();
        }

        /// <summary>
        /// Setter for a property that lives in another object: writes through the setter when the
        /// getter returns a different value, raises PropertyChanged and refreshes.
        /// </summary>
        protected bool SetProperty<T>(Func<T> getter, Action<T> setter, T value,
            [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(getter(), value))
                return false;

            setter(value);
            OnPropertyChanged(propertyName);
            Update();
            return true;
        }

        protected virtual void OnUpdating()
        {
            Updating?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
