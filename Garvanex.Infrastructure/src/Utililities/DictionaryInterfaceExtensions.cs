using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// GetValueOrDefault for dictionaries typed as IDictionary (which is not an
    /// IReadOnlyDictionary); the Dictionary overload keeps calls on a Dictionary unambiguous.
    /// </summary>
    public static class DictionaryInterfaceExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
