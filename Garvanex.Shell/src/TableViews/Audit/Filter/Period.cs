/*
 * Audit filter periods: AllTime is 0 and the default, followed by LastDay, LastWeek and LastMonth.
 */
namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    public enum Period
    {
        AllTime,
        LastDay,
        LastWeek,
        LastMonth
    }
}
