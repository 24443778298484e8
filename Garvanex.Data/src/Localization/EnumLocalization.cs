using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data.Localization
{
    /// <summary>
    /// Display names of enum values: the text of resource key "{EnumType}_{Member}" when the
    /// resources hold one, else the name from the value's Display attribute or its member name.
    /// </summary>
    public static class EnumLocalization
    {
        public static string GetDisplayName(this Enum value)
        {
            var text = Properties.Resources.ResourceManager.GetString(value.GetType().Name + "_" + value, Properties.Resources.Culture);
            return !string.IsNullOrEmpty(text) ? text : value.GetEnumDisplayName();
        }

        /// <summary>
        /// Lookup entries of the values, each shown by its display name.
        /// </summary>
        public static IEnumerable<LookupEntry<T>> ToLookupEntries<T>(this IEnumerable<T> values) where T : Enum
        {
            return values.Select(x => new LookupEntry<T>(x, x.GetDisplayName())).ToList();
        }
    }
}
