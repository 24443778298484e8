/*
 * Report aggregation kinds with explicit values from Counters at 0 to Month at 5. Each member
 * shows a localized Display name through a nameof Resources key. Because the values are explicit,
 * reordering the members does not change their numbers; for example, Week stays 4 wherever it is
 * placed.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Report
{
    public enum AggregationKind
    {
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ReportAggregationKind_Counters))]
        Counters = 0,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ReportAggregationKind_Minute))]
        Minute = 1,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ReportAggregationKind_Hour))]
        Hour = 2,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ReportAggregationKind_Day))]
        Day = 3,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ReportAggregationKind_Week))]
        Week = 4,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ReportAggregationKind_Month))]
        Month = 5
    }
}
