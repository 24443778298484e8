using System;

namespace Garvanex.Infrastructure.Bindings.Commands.Generic
{
    /// <summary>
    /// Command whose parameter is cast to <typeparamref name="T"/> before it reaches the delegates.
    /// </summary>
    public class HardCommand<T> : HardCommand
    {
        public HardCommand(Action<T> execute, Func<T, bool> canExecute = null)
            : base(x => execute(Cast(x)), canExecute == null ? (Func<object, bool>) null : x => canExecute(Cast(x)))
        {
        }

        private static T Cast(object value)
        {
            return value == null ? default(T) : (T) value;
        }
    }
}
