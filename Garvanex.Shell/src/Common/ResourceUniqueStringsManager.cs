using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Makes a value (a title, for example) unique among the objects of one kind held by several
    /// entity sets: while the value is taken, the strategy proposes the next candidate.
    /// </summary>
    public class ResourceUniqueStringsManager
    {
        public IUniqueValueStrategy<string> ResourceTitleUniquenssStrategy { get; set; }

        /// <summary>
        /// How many objects of kind <typeparamref name="T"/> in the sets hold the value.
        /// </summary>
        public int ValueCount<T, TValue>(IEnumerable<IReadOnlyEntitySet> sets, Func<T, TValue> selector, TValue value) where T : ICSObject
        {
            var comparer = EqualityComparer<TValue>.Default;
            return sets.Where(x => x != null).SelectMany(x => x.GetCsObjects<T>()).Count(x => comparer.Equals(selector(x), value));
        }

        /// <summary>
        /// How many objects of kind <typeparamref name="T"/> in the sets hold the value in the named
        /// property.
        /// </summary>
        public int ValueCount<T>(IEnumerable<IReadOnlyEntitySet> sets, string propertyName, object value) where T : ICSObject
        {
            var property = typeof(T).GetProperty(propertyName) ?? throw new ArgumentException(propertyName, nameof(propertyName));
            return ValueCount<T, object>(sets, x => property.GetValue(x), value);
        }

        public TValue GetUniqueValue<T, TValue>(IEnumerable<IReadOnlyEntitySet> sets, Func<T, TValue> selector, TValue value, IUniqueValueStrategy<TValue> strategy) where T : ICSObject
        {
            var taken = new HashSet<TValue>(sets.Where(x => x != null).SelectMany(x => x.GetCsObjects<T>()).Select(selector));
            var candidate = value;
            for (var attempt = 1; taken.Contains(candidate); attempt++)
            {
                candidate = strategy.GetCandidate(value, attempt);
            }

            return candidate;
        }

        /// <summary>
        /// The same with the value read from the named property.
        /// </summary>
        public TValue GetUniqueValue<T, TValue>(IEnumerable<IReadOnlyEntitySet> sets, string propertyName, TValue value, IUniqueValueStrategy<TValue> strategy) where T : ICSObject
        {
            var property = typeof(T).GetProperty(propertyName) ?? throw new ArgumentException(propertyName, nameof(propertyName));
            return GetUniqueValue<T, TValue>(sets, x => (TValue)property.GetValue(x), value, strategy);
        }
    }

    /// <summary>
    /// The candidates tried when a value is taken.
    /// </summary>
    public interface IUniqueValueStrategy<TValue>
    {
        /// <summary>
        /// The candidate of the given attempt (1 for the first retry) made from the wanted value.
        /// </summary>
        TValue GetCandidate(TValue value, int attempt);
    }

    /// <summary>
    /// Titles made unique by a number in parentheses: "Camera", then "Camera (2)", "Camera (3)"...
    /// </summary>
    public class ResourceNamingStrategy : IUniqueValueStrategy<string>
    {
        public string GetCandidate(string value, int attempt)
        {
            return $"{value} ({attempt + 1})";
        }
    }
}
