/*
 * Date interval units with implicit values Days 0, Hours 1 and Minutes 2, so Days is the default;
 * each Display name comes from a Resources key.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    public enum DateInterval
    {
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DateInterval_Days))]
        Days,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DateInterval_Hours))]
        Hours,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DateInterval_Minutes))]
        Minutes
    }
}
