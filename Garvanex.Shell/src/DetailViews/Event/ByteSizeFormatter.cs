/*
 * Turns a boxed int of 2, 4 or 8 into a label such as "4 bytes", ignoring the format string and
 * provider.
 */
using System;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public class ByteSizeFormatter : Formatter
    {
        /// <summary>
        /// Shared instance, usable because the formatter keeps no state.
        /// </summary>
        public static readonly ByteSizeFormatter Default = new ByteSizeFormatter();

        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Only a boxed int matches, so a long holding 8 still reaches the exception.
            if (arg is int)
            {
                switch ((int) arg)
                {
                    case 2:
                        return "2 bytes";
                    case 4:
                        return "4 bytes";
                    case 8:
                        return "8 bytes";
                }
            }

            throw new ArgumentException(string.Format("arg: {0}", arg));
        }
    }
}
