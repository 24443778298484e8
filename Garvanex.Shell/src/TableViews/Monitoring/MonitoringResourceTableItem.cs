using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Monitoring
{
    /// <summary>
    /// A row of a monitoring table: a resource with the state its server reports.
    /// </summary>
    public abstract class MonitoringResourceTableItem : ResourceTableItem
    {
        protected MonitoringResourceTableItem(IResource resource)
            : base(resource)
        {
        }
    }

    /// <summary>
    /// Kinds of warnings a monitoring row shows; All in a row's ignore list hides every one.
    /// </summary>
    public enum WarningType
    {
        All,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.WarningType_SubstreamNoVideo))]
        SubstreamNoVideo,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.WarningType_GopTooLong))]
        GopTooLong
    }

    /// <summary>
    /// A warning of a monitoring row: its kind and, where the kind needs one, a detail.
    /// </summary>
    public class Warning
    {
        public Warning(WarningType type, string detail)
        {
            Type = type;
            Detail = detail;
        }

        public WarningType Type { get; }

        public string Detail { get; }

        /// <summary>
        /// The kind's name, followed by the detail when there is one.
        /// </summary>
        public string Text => Detail == null ? Type.GetEnumDisplayName() : Type.GetEnumDisplayName() + ": " + Detail;
    }

    public static class MonitoringExtensions
    {
        /// <summary>
        /// The key of the object in the ignored-warnings lists.
        /// </summary>
        public static CsId GetCsId(this ICSObject csObject)
        {
            return new CsId(csObject);
        }

        /// <summary>
        /// A server error code as a result: null when it reports no error (0).
        /// </summary>
        public static int? ConvertToNullableResult(this int result)
        {
            return result == 0 ? (int?)null : result;
        }
    }
}
