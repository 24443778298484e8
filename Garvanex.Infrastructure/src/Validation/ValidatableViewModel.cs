using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Validation
{
    /// <summary>
    /// View model validated by rules added with <see cref="AddValidationRule{TSource,TProperty}"/>.
    /// </summary>
    public class ValidatableViewModel : CommandViewModel
    {
        private readonly List<Func<ValidationError>> _rules = new List<Func<ValidationError>>();

        /// <summary>
        /// Field captions by property name, used in messages and by error views.
        /// </summary>
        public IDictionary<string, string> FieldNames { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Adds a rule: while <paramref name="isValid"/> returns false for the object given by
        /// <paramref name="source"/>, the property carries the message.
        /// </summary>
        public void AddValidationRule<TSource, TProperty>(Expression<Func<TProperty>> property, Func<TSource> source,
            Func<TSource, bool> isValid, Func<TSource, string> message,
            ValidationSeverity severity = ValidationSeverity.Error)
        {
            AddRule(ReflectionHelpers.GetPropertyName(property), source, isValid, message, severity);
        }

        /// <summary>
        /// The same, with the property named by a lambda over the source.
        /// </summary>
        public void AddValidationRule<TSource, TProperty>(Expression<Func<TSource, TProperty>> property, Func<TSource> source,
            Func<TSource, bool> isValid, Func<TSource, string> message,
            ValidationSeverity severity = ValidationSeverity.Error)
        {
            AddRule(ReflectionHelpers.GetPropertyName(property), source, isValid, message, severity);
        }

        /// <summary>
        /// Adds a rule on the object as a whole (no property): while <paramref name="isValid"/>
        /// returns false, the object carries the message.
        /// </summary>
        public void AddValidationRule<TSource>(Func<TSource> source, Func<TSource, bool> isValid,
            Func<TSource, string> message, ValidationSeverity severity = ValidationSeverity.Error)
        {
            AddRule(null, source, isValid, message, severity);
        }

        private void AddRule<TSource>(string propertyName, Func<TSource> source, Func<TSource, bool> isValid,
            Func<TSource, string> message, ValidationSeverity severity)
        {
            _rules.Add(() =>
            {
                var target = source();
                return isValid(target) ? null : new ValidationError(target, propertyName, message(target), severity);
            });
            ResetValidation();
        }

        protected override ValidationResult ValidateLocalCore()
        {
            return new ValidationResult(_rules.Select(x => x()).Where(x => x != null));
        }
    }
}
