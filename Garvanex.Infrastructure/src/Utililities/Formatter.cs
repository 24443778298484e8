using System;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Base of the value formatters: a custom formatter that is its own format provider, so it can
    /// be passed to string.Format as well as used directly.
    /// </summary>
    public abstract class Formatter : IFormatProvider, ICustomFormatter
    {
        public abstract string Format(string format, object arg, IFormatProvider formatProvider);

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }
    }
}
