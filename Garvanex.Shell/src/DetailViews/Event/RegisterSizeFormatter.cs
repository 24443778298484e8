/*
 * Turns a boxed int of 1, 2 or 4 into a bit-width label; for example 2 gives "32 bit". The format
 * string and provider are ignored.
 */
using System;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public class RegisterSizeFormatter : Formatter
    {
        /// <summary>
        /// Shared instance, usable because the formatter keeps no state.
        /// </summary>
        public static readonly RegisterSizeFormatter Default = new RegisterSizeFormatter();

        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is int)
            {
                switch ((int) arg)
                {
                    case 1:
                        return "16 bit";
                    case 2:
                        return "32 bit";
                    case 4:
                        return "64 bit";
                }
            }

            // Any other number, or an argument that is not a boxed int, ends here with the value
            // in the message.
            throw new ArgumentException(string.Format("arg: {0}", arg));
        }
    }
}
