namespace Garvanex.Data.Formatters
{
    using System;
    using System.ComponentModel;
    using Garvanex.Infrastructure.Utililities;

    /// <summary>
    /// Formatter that formats items that are of type DateTime using the "G" format
    /// specifier and the thread's current culture.
    /// </summary>
    public class GeneralDateTimeFormatter : Formatter
    {
        /// <overloads>Formats an IFormattable object.</overloads>
        /// <summary>Formats an IFormattable object given a normalized format specifier, object,
        /// and format provider.
        /// </summary>
        /// <param name="format">The normalized format specifier.</param>
        /// <param name="arg">An object to be formatted.</param>
        /// <param name="formatProvider">The format provider to use when formatting arg.</param>
        /// <returns>A formatted string for arg based on format specified.</returns>
        [Localizable(false)]
        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // The format and formatProvider arguments are not used; output always follows the "G"
            // pattern of the thread's current culture.
            DateTime dt;
            // A null argument, or a DateTime? without a value, fails this test and yields empty
            // text.
            if (arg is DateTime)
            {
                dt = (DateTime)arg;
            }
            else
            {
                return string.Empty;
            }

            // "G" is the short date plus the long time, e.g. "6/15/2009 1:45:30 PM" under en-US.
            return dt.ToString("G");
        }
    }
}
