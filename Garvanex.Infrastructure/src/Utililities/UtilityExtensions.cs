using System;
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utililities
{
    public static class UtilityExtensions
    {
        /// <summary>
        /// The value under the key, or the default value; a null dictionary or key gives the default.
        /// (The IDictionary and Dictionary forms are in DictionaryInterfaceExtensions.)
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key,
            TValue defaultValue = default(TValue))
        {
            return key != null && dictionary != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// The value under the key, added from the factory first when missing.
        /// </summary>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = create();
                dictionary.Add(key, value);
            }

            return value;
        }

        public static T[] EmptyIfNull<T>(this T[] array)
        {
            return array ?? new T[0];
        }

        /// <summary>
        /// Byte-wise equality of two arrays; two nulls are equal.
        /// </summary>
        public static bool FastSequenceEqual(this byte[] x, byte[] y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null || x.Length != y.Length)
                return false;

            for (var i = 0; i < x.Length; i++)
            {
                if (x[i] != y[i])
                    return false;
            }

            return true;
        }
    }
}
