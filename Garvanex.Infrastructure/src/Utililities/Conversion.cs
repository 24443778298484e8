using System;
using System.Globalization;

namespace Garvanex.Infrastructure.Utililities
{
    public static class Conversion
    {
        public enum MultiplierType
        {
            /// <summary>Steps of 1000 (k, M, G ...).</summary>
            Decimal,

            /// <summary>Steps of 1024 (Ki, Mi, Gi ...).</summary>
            Binary
        }

        public enum UnitType
        {
            /// <summary>The prefix alone ("M"), to put before a unit.</summary>
            Base,

            /// <summary>The prefix with a trailing space ("M "), or nothing for no prefix.</summary>
            Separated
        }

        /// <summary>
        /// Formats the value with the formatter; null gives an empty text unless the formatter
        /// handles it.
        /// </summary>
        public static string FormatWith<T>(this T value, ICustomFormatter formatter, string format = null)
        {
            if (formatter == null)
                return value?.ToString() ?? string.Empty;

            return formatter.Format(format, value, formatter as IFormatProvider) ?? string.Empty;
        }

        /// <summary>
        /// A unit prefix (k, M, G ...) chosen for a value.
        /// </summary>
        public sealed class Multiplier
        {
            private static readonly string[] DecimalPrefixes = { "", "k", "M", "G", "T", "P", "E" };
            private static readonly string[] BinaryPrefixes = { "", "Ki", "Mi", "Gi", "Ti", "Pi", "Ei" };

            private readonly double _factor;
            private readonly string _prefix;

            private Multiplier(double factor, string prefix)
            {
                _factor = factor;
                _prefix = prefix;
            }

            /// <summary>
            /// The largest prefix not above the value, in steps of <paramref name="stepPower"/>
            /// decimal digits (or of 2^10 for binary) up to 10^<paramref name="maxPower"/>.
            /// Example: 5 000 000, Decimal, 3, 6 gives "M" (factor 10^6).
            /// </summary>
            public static Multiplier GetMultiplier(double value, MultiplierType type, int stepPower, int maxPower)
            {
                var best = new Multiplier(1, string.Empty);
                var absolute = Math.Abs(value);
                for (var step = 1; step * stepPower <= maxPower && step < DecimalPrefixes.Length; step++)
                {
                    var factor = type == MultiplierType.Binary ? Math.Pow(1024, step) : Math.Pow(10, step * stepPower);
                    if (absolute < factor)
                        break;
                    best = new Multiplier(factor, type == MultiplierType.Binary ? BinaryPrefixes[step] : DecimalPrefixes[step]);
                }

                return best;
            }

            public double Calculate(double value)
            {
                return value / _factor;
            }

            public string GetUnit(UnitType unitType)
            {
                return unitType == UnitType.Separated && _prefix.Length > 0 ? _prefix + " " : _prefix;
            }
        }
    }
}
