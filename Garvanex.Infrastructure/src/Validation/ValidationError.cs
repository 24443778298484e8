/*
 * Holds one validation message together with the object and property it is about and its severity,
 * with no checks on the values given.
 */
namespace Garvanex.Infrastructure.Validation
{
    /// <summary>
    /// One validation message about one property of one object.
    /// </summary>
    public class ValidationError
    {
        public ValidationError(object source, string propertyName, string message,
            ValidationSeverity severity = ValidationSeverity.Error)
        {
            Source = source;
            PropertyName = propertyName;
            Message = message;
            Severity = severity;
        }

        public object Source { get; }

        public string PropertyName { get; }

        public string Message { get; }

        public ValidationSeverity Severity { get; }

        /// <summary>
        /// Compares enum values, so Error and every severity declared with a higher value count as
        /// errors.
        /// </summary>
        public bool IsError => Severity >= ValidationSeverity.Error;

        public ValidationError Clone()
        {
            // Copies all four values; the source object is shared, not copied.
            return new ValidationError(Source, PropertyName, Message, Severity);
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
