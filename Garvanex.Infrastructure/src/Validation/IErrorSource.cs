using System;

namespace Garvanex.Infrastructure.Validation
{
    /// <summary>
    /// An object that can validate itself and keeps its last result until something changes.
    /// </summary>
    public interface IErrorSource
    {
        /// <summary>
        /// The cached result, validating first when there is none.
        /// </summary>
        ValidationResult EnsureValidationResult();

        event EventHandler<ValidationEventArgs> Validated;
    }

    public class ValidationEventArgs : EventArgs
    {
        public ValidationEventArgs(ValidationResult result)
        {
            Result = result;
        }

        public ValidationResult Result { get; }
    }

    /// <summary>
    /// Validates any object against a set of rules.
    /// </summary>
    public interface IValidator
    {
        ValidationResult Validate(object instance, string propertyName = null);
    }
}
