using System;
using System.Globalization;
using CentralServer;
using Garvanex.Data.Formatters;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Tools.Formatters;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// The value formatters the administration client shows its data with (grid columns, labels, lookups).
    /// </summary>
    public class FormatterCollection
    {
        public Formatter GeneralDateTimeFormatter { get; } = new GeneralDateTimeFormatter();

        public Formatter HexFormatter { get; } = new HexFormatter();

        /// <summary>
        /// An enum value as its display name.
        /// </summary>
        public IFormatter EnumDisplayNameFormatter { get; } = new DelegateFormatter<Enum>(x => x?.GetEnumDisplayName() ?? string.Empty);

        /// <summary>
        /// A server object id as a plain number.
        /// </summary>
        public IFormatter IdFormatter { get; } = new DelegateFormatter<int>(x => x.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// A resource as its title.
        /// </summary>
        public IFormatter ResourceFormatter { get; } = new DelegateFormatter<IResource>(x => x?.Title ?? string.Empty);
    }
}

namespace Garvanex.Controls
{
    public static partial class UiGlobals
    {
        /// <summary>
        /// The formatters of the running client; set by the client when it starts.
        /// </summary>
        public static Helpers.FormatterCollection FormaterCollection { get; set; }
    }
}
