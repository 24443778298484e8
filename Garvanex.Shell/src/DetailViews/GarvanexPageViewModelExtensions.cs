using System.Linq;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Shell.Views.DetailViews
{
    public static class GarvanexPageViewModelExtensions
    {
        /// <summary>
        /// The mark a page's navigation item carries: how many errors and warnings the page's last
        /// validation found, or null when it found none.
        /// </summary>
        public static Notification ToNavBarItemNotification(this IGarvanexPageViewModel page)
        {
            if (!(page is IErrorSource errorSource))
            {
                return null;
            }

            var errors = errorSource.EnsureValidationResult().ValidationErrors;
            var errorCount = errors.Count(x => x.IsError);
            var warningCount = errors.Count(x => !x.IsError);
            if (errorCount == 0 && warningCount == 0)
            {
                return null;
            }

            return new Notification
            {
                CriticalText = errorCount > 0 ? errorCount.ToString() : null,
                WarningText = warningCount > 0 ? warningCount.ToString() : null
            };
        }
    }
}
