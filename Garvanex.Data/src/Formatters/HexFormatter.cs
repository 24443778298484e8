namespace Garvanex.Data.Formatters
{
    using System;
    using System.ComponentModel;
    using Garvanex.Infrastructure.Utililities;

    /// <summary>
    /// Formatter that formats items in hexadecimal representation.
    /// </summary>
    public class HexFormatter : Formatter
    {
        /// <overloads>Formats an IFormattable object.</overloads>
        /// <summary>Formats an IFormattable object given a normalized format specifier, object,
        /// and format provider.
        /// </summary>
        /// <param name="format">The normalized format specifier.</param>
        /// <param name="arg">An object to be formatted.</param>
        /// <param name="formatProvider">The format provider to use when formatting arg.</param>
        /// <returns>A formatted string for arg based on format specified.</returns>
        public override string Format(
            [Localizable(false)]
            string format, 
            object arg, 
            IFormatProvider formatProvider)
        {
            // Without this check string.Format would yield a bare "0x" for null. The format and
            // formatProvider arguments are not used. Integral values print at their type's width
            // in two's complement, e.g. 255 gives "0xFF" and an Int32 of -1 gives "0xFFFFFFFF".
            if (arg == null)
            {
                return string.Empty;
            }

            // Format in hexadecimal form with "0x" prepended - no matter what your
            // culture/locale is, the hexadecimal representation uses digits (0-9) and 
            // characters (@"A",@"B",@"C",@"D",@"E",@"F").
            return string.Format("0x{0:X}", arg);
        }
    }
}
