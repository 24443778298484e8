using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Validation.Generic
{
    /// <summary>
    /// Rule list for objects of type <typeparamref name="T"/>. Each rule names a property, a
    /// condition that must hold and the message shown when it does not.
    /// </summary>
    public class Validator<T> : IValidator
    {
        private readonly List<Rule> _rules = new List<Rule>();

        public void AddRule<TProperty>(Expression<Func<T, TProperty>> property, Func<T, bool> isValid,
            Func<T, string> message, ValidationSeverity severity = ValidationSeverity.Error)
        {
            _rules.Add(new Rule(ReflectionHelpers.GetPropertyName(property), isValid, message, severity));
        }

        /// <summary>
        /// Checks every rule, or only the rules of one property. Within a property the rules run in
        /// the order they were added; a failed <see cref="ValidationSeverity.Bail"/> rule stops the
        /// remaining rules of that property.
        /// </summary>
        public ValidationResult Validate(T instance, string propertyName = null)
        {
            var errors = new List<ValidationError>();
            var bailed = new HashSet<string>();

            foreach (var rule in _rules.Where(x => propertyName == null || x.PropertyName == propertyName))
            {
                if (bailed.Contains(rule.PropertyName) || rule.IsValid(instance))
                    continue;

                errors.Add(new ValidationError(instance, rule.PropertyName, rule.Message(instance), rule.Severity));
                if (rule.Severity == ValidationSeverity.Bail)
                    bailed.Add(rule.PropertyName);
            }

            return new ValidationResult(errors);
        }

        ValidationResult IValidator.Validate(object instance, string propertyName)
        {
            return Validate((T) instance, propertyName);
        }

        private sealed class Rule
        {
            public Rule(string propertyName, Func<T, bool> isValid, Func<T, string> message, ValidationSeverity severity)
            {
                PropertyName = propertyName;
                IsValid = isValid;
                Message = message;
                Severity = severity;
            }

            public string PropertyName { get; }
            public Func<T, bool> IsValid { get; }
            public Func<T, string> Message { get; }
            public ValidationSeverity Severity { get; }
        }
    }
}
