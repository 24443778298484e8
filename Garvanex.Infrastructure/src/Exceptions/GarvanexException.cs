using System;

namespace Garvanex.Infrastructure.Exceptions
{
    public enum GarvanexExceptionType
    {
        General,
        InvalidOperation
    }

    /// <summary>
    /// Error raised by the application itself, with a kind callers can tell apart.
    /// </summary>
    [Serializable]
    public class GarvanexException : Exception
    {
        public GarvanexException(string message)
            : base(message)
        {
        }

        public GarvanexExceptionType ExceptionType { get; set; }
    }
}
