using System.Collections.Generic;

namespace Garvanex.Infrastructure.Extensions
{
    public static class CollectionsExtensions
    {
        /// <summary>
        /// Both dictionaries hold the same keys with equal values (by <paramref name="valueComparer"/>,
        /// the default comparer when null).
        /// </summary>
        public static bool DictionaryEqual<TKey, TValue>(IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second,
            IEqualityComparer<TValue> valueComparer = null)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null || first.Count != second.Count)
                return false;

            valueComparer = valueComparer ?? EqualityComparer<TValue>.Default;
            foreach (var pair in first)
            {
                if (!second.TryGetValue(pair.Key, out var value) || !valueComparer.Equals(pair.Value, value))
                    return false;
            }

            return true;
        }
    }
}
