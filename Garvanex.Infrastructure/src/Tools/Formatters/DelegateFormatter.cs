using System;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Tools.Formatters
{
    /// <summary>
    /// A value formatter that can be handed to editors and string.Format alike.
    /// </summary>
    public interface IFormatter : ICustomFormatter, IFormatProvider
    {
    }

    /// <summary>
    /// Formats values of type <typeparamref name="T"/> with a delegate; other values are
    /// formatted as the default of <typeparamref name="T"/>.
    /// </summary>
    public class DelegateFormatter<T> : Formatter, IFormatter
    {
        private readonly Func<T, string> _format;

        public DelegateFormatter(Func<T, string> format)
        {
            _format = format ?? throw new ArgumentNullException(nameof(format));
        }

        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            return _format(arg is T value ? value : default(T));
        }
    }
}
