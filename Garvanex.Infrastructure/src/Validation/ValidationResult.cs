using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Validation
{
    /// <summary>
    /// The messages produced by one validation run.
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
        /// A result without messages.
        /// </summary>
        public ValidationResult()
            : this(null)
        {
        }

        public ValidationResult(IEnumerable<ValidationError> errors)
        {
            ValidationErrors = new List<ValidationError>(errors ?? Enumerable.Empty<ValidationError>());
        }

        public IList<ValidationError> ValidationErrors { get; }

        /// <summary>
        /// False when any message is an error (<see cref="ValidationSeverity.Error"/> or above).
        /// </summary>
        public bool IsValid => ValidationErrors.All(x => !x.IsError);

        /// <summary>
        /// The most serious message for the property of the source, or null.
        /// </summary>
        public ValidationError GetError(object source, string propertyName)
        {
            return ValidationErrors
                .Where(x => ReferenceEquals(x.Source, source) && x.PropertyName == propertyName)
                .OrderByDescending(x => x.Severity)
                .FirstOrDefault();
        }
    }
}
