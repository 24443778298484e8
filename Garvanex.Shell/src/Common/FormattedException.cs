/*
 * An exception type that carries a message and an optional inner exception.
 */
using System;

namespace Garvanex.Shell.Views.Common
{
    public class FormattedException : Exception
    {
        public FormattedException(string message, Exception source = null) : base(message, source)
        {
        }
    }
}
