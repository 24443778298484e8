using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>
    /// Keeps the commands that views registered, by owner, so their CanExecute state can be
    /// refreshed together (for example after the data of the session changed).
    /// </summary>
    public sealed class CommandManager
    {
        public static readonly CommandManager Instance = new CommandManager();

        private readonly List<KeyValuePair<IRaiseCanExecuteChanged, WeakReference>> _entries =
            new List<KeyValuePair<IRaiseCanExecuteChanged, WeakReference>>();

        public void Register(IRaiseCanExecuteChanged command, object owner)
        {
            lock (_entries)
                _entries.Add(new KeyValuePair<IRaiseCanExecuteChanged, WeakReference>(command, new WeakReference(owner)));
        }

        public void Unregister(IRaiseCanExecuteChanged command, object owner)
        {
            lock (_entries)
            {
                var index = _entries.FindIndex(x => x.Key == command && ReferenceEquals(x.Value.Target, owner));
                if (index >= 0)
                    _entries.RemoveAt(index);
            }
        }

        /// <summary>
        /// Raises CanExecuteChanged on every command whose owner is still alive, and forgets the
        /// others.
        /// </summary>
        public void InvalidateRequerySuggested()
        {
            List<IRaiseCanExecuteChanged> commands;
            lock (_entries)
            {
                _entries.RemoveAll(x => !x.Value.IsAlive);
                commands = _entries.Where(x => x.Key.CanRaiseCanExecuteChanged).Select(x => x.Key).Distinct().ToList();
            }

            foreach (var command in commands)
                command.RaiseCanExecuteChanged();
        }
    }
}
