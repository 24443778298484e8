using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// One choice of a lookup list: the value stored and the text shown.
    /// </summary>
    public interface ILookupEntry
    {
        object Value { get; }

        string DisplayText { get; }
    }

    public interface ILookupEntry<out T> : ILookupEntry
    {
        T Key { get; }
    }

    public class LookupEntry<T> : ILookupEntry<T>
    {
        public LookupEntry(T key, string displayText)
        {
            Key = key;
            DisplayText = displayText;
        }

        public T Key { get; }

        public object Value => Key;

        public string DisplayText { get; }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public static class LookupEntryExtensions
    {
        /// <summary>
        /// Entries whose value is the item and whose text is the item formatted by the formatter.
        /// </summary>
        public static List<LookupEntry<T>> ToLookupEntryList<T>(this IEnumerable<T> items, ICustomFormatter formatter)
        {
            return items.Select(x => new LookupEntry<T>(x, x.FormatWith(formatter))).ToList();
        }

        public static List<LookupEntry<TKey>> ToLookupEntryList<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key,
            Func<T, string> text)
        {
            return items.Select(x => new LookupEntry<TKey>(key(x), text(x))).ToList();
        }
    }
}
