using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    /// Table view model that can be searched, shows notifications and serves services.
    /// </summary>
    public interface ITableViewModel : IViewModel, ISearchable, System.IServiceProvider
    {
        TableViewContext Context { get; set; }
        Notification Notification { get; }

        /// <summary>
        /// Tells whether Notification is used.
        /// </summary>
        bool SupportsNotification { get; }

        /// <summary>
        /// Returns the breadcrumb path.
        /// </summary>
        IList<string> GetPath();

        /// <summary>
        /// Refreshes the current table view.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token, you can check for IsCancellationRequested property to know if the task
        /// has been cancelled.</param>
        /// <returns>true If the breadcrumb is valid, false otherwise.</returns>
        Task<bool> RefreshAsync(CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Restores the properties to their initial values.
        /// </summary>
        void Reset();

        /// <summary>
        /// Sets the search text; shouldRefresh tells whether the table reloads at once.
        /// </summary>
        void SetSearchString(string search, bool shouldRefresh);
    }
}
