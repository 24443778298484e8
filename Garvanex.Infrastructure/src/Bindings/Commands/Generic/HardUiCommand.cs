/*
 * Typed command that casts each object parameter to T before passing it to the supplied execute
 * and canExecute delegates.
 */
using System;

namespace Garvanex.Infrastructure.Bindings.Commands.Generic
{
    public class HardUiCommand<T> : HardUiCommand
    {
        public HardUiCommand(Action<T> execute, Func<T, bool> canExecute = null, string text = null)
            : base(x => execute((T)x), canExecute == null ? (Func<object, bool>)null : x => canExecute((T)x), text)
        {
        }
    }
}
