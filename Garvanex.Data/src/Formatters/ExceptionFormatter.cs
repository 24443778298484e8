/*
 * Turns a boxed integer error code into display text. A null argument gives null, code 1 gives an
 * empty string, and any other code is looked up through CSException.GetErrorMessage.
 */
using System;
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data.Formatters
{
    public class ExceptionFormatter : Formatter
    {
        private const int DefaultErrorCode = 1;

        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
            {
                return null;
            }

            // Unboxing works only on a boxed int; any other argument type throws
            // InvalidCastException.
            var errorCode = (int) arg;

            if (errorCode == DefaultErrorCode)
            {
                return string.Empty;
            }
            var message = CSException.GetErrorMessage(errorCode);
            return message;
        }
    }
}
