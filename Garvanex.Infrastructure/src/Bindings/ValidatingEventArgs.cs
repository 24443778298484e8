/*
 * Event data that pairs an error source with the validation result produced for it; both are set
 * once by the constructor and are read-only to handlers.
 */
using Garvanex.Infrastructure.Validation;
using System;

namespace Garvanex.Infrastructure.Bindings
{
    public class ValidatingEventArgs : EventArgs
    {
        public IErrorSource ErrorSource { get; private set; }
        public ValidationResult ValidationResult { get; private set; }

        public ValidatingEventArgs(IErrorSource errorSource, ValidationResult validationResult)
        {
            ErrorSource = errorSource;
            ValidationResult = validationResult;
        }
    }
}
