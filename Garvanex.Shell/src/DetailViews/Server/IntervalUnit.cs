/*
 * Interval units with implicit values Seconds 0, Minutes 1, Hours 2 and Days 3. Each has a
 * localized Display name picked by a nameof Resources key, and Seconds is the default value.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
    public enum IntervalUnit
    {
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.IntervalUnit_Seconds))]
        Seconds,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.IntervalUnit_Minutes))]
        Minutes,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.IntervalUnit_Hours))]
        Hours,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.IntervalUnit_Days))]
        Days
    }
}
