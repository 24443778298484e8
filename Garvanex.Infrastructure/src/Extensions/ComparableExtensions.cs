/*
 * Comparison helpers for IComparable<T> values that read as words; each calls CompareTo on value,
 * so value must not be null when T is a reference type.
 */
using System;

namespace Garvanex.Infrastructure.Extensions
{
    /// <summary>
    /// Readable comparisons of IComparable values.
    /// </summary>
    public static class ComparableExtensions
    {
        public static bool IsGreaterThan<T>(this T value, T other) where T : IComparable<T>
        {
            return value.CompareTo(other) > 0;
        }

        public static bool IsGreaterThanOrEqualTo<T>(this T value, T other) where T : IComparable<T>
        {
            return value.CompareTo(other) >= 0;
        }

        public static bool IsLessThan<T>(this T value, T other) where T : IComparable<T>
        {
            return value.CompareTo(other) < 0;
        }
    }
}
