using System;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    /// Makes the default view model for a view type.
    /// </summary>
    public interface IProvideDefaultViewModel
    {
        /// <summary>
        /// Creates default view model for the specified view type.
        /// </summary>
        /// <param name="viewType">The view type.</param>
        /// <param name="appServiceProvider">The application service provider.</param>
        object CreateViewModel(ViewType viewType, IServiceProvider appServiceProvider);
    }
}
