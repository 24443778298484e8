using System;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Provides data for the ViewModelStateChanged event raised by pages
    /// </summary>
    public class GarvanexPageViewModelStateChangedEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Handlers get the page view model whose state changed; only the constructor can set it.
        /// </summary>
        public GarvanexPageViewModelStateChangedEventArgs(IGarvanexPageViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        #endregion

        #region Properties

        public IGarvanexPageViewModel ViewModel { get; private set; }

        #endregion
    }
}
