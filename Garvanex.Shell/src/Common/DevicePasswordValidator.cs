using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Garvanex.Data.CyberSecurity;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Checks a device password while it is edited and shows the result on the password property of
    /// the source view model. A null password (none given) is not checked; an empty one is refused;
    /// while the cyber-security settings ask for strong device passwords, a password shorter than
    /// <see cref="StrongPasswordLength"/> or not mixing letters and digits is refused too.
    /// </summary>
    public class DevicePasswordValidator
    {
        /// <summary>
        /// The shortest strong device password.
        /// </summary>
        public const int StrongPasswordLength = 8;

        private readonly object _source;
        private readonly Func<string> _getPassword;
        private readonly HashSet<Tuple<object, string>> _watched = new HashSet<Tuple<object, string>>();

        /// <summary>
        /// The check is added as a rule of <paramref name="source"/> on its property
        /// <paramref name="propertyName"/> when the source is a validatable view model.
        /// </summary>
        public DevicePasswordValidator(object source, string propertyName, Func<string> getPassword)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
            _getPassword = getPassword ?? throw new ArgumentNullException(nameof(getPassword));

            if (source is ValidatableViewModel validatable)
            {
                var property = Expression.Lambda<Func<object>>(
                    Expression.Convert(Expression.Property(Expression.Constant(source, source.GetType()), propertyName), typeof(object)));
                validatable.AddValidationRule(property, () => this, x => x.GetError() == null, x => x.GetError());
            }
        }

        /// <summary>
        /// The rules in force; null enforces none of them.
        /// </summary>
        public CyberSecuritySettings CyberSecuritySettings { get; set; }

        /// <summary>
        /// Checks the password now, and again each time <paramref name="sender"/> reports a change
        /// of <paramref name="propertyName"/> (the password itself or what decides whether one is
        /// given).
        /// </summary>
        public void HandlePropertyChanged(object sender, string propertyName)
        {
            if (sender is INotifyPropertyChanged notifier && _watched.Add(Tuple.Create(sender, propertyName)))
            {
                notifier.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == propertyName)
                        Check();
                };
            }

            Check();
        }

        /// <summary>
        /// Why the current password is refused; null when it is accepted.
        /// </summary>
        public string GetError()
        {
            var password = _getPassword();
            if (password == null)
                return null;

            if (password.Length == 0)
                return Resources.DevicePasswordValidator_EmptyPassword;

            var strongRequired = CyberSecuritySettings?.Items.Contains(CyberSecurityId.StrongDevicePasswords) == true;
            if (strongRequired && (password.Length < StrongPasswordLength || !password.Any(char.IsLetter) || !password.Any(char.IsDigit)))
                return string.Format(Resources.DevicePasswordValidator_WeakPassword_Format, StrongPasswordLength);

            return null;
        }

        private void Check()
        {
            (_source as Infrastructure.Bindings.CommandViewModel)?.Validate();
        }
    }
}
