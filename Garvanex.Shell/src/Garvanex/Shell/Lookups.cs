/*
 * Builds the on/off lookup once in the constructor. Each entry pairs a stored value with display
 * text taken from the resources, and the list is exposed read-only.
 */
using System.Collections.Generic;
using Garvanex.Controls.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell
{
    /// <summary>
    ///     Fixed value lists the editors offer in their drop-downs (value and display text).
    /// </summary>
    public class Lookups
    {
        public Lookups(FormatterCollection formatters)
        {
            // true maps to the On text and false to the Off text, and the drop-down lists them in
            // that order.
            BoolOnOffLookup = new List<LookupEntry>
            {
                new LookupEntry(true, Resources.Lookups_On),
                new LookupEntry(false, Resources.Lookups_Off)
            };
        }

        public IReadOnlyList<LookupEntry> BoolOnOffLookup { get; }

        public class LookupEntry
        {
            public LookupEntry(object value, string displayText)
            {
                Value = value;
                DisplayText = displayText;
            }

            public object Value { get; }

            public string DisplayText { get; }
        }
    }
}
