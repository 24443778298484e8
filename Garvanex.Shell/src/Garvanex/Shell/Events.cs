using System;
using System.ComponentModel;
using Garvanex.Shell.Views;

namespace Garvanex.Shell
{
    /// <summary>
    ///     Application-wide events of the current session. <see cref="Globals.Reset" /> replaces the instance.
    /// </summary>
    public class Events
    {
        public event EventHandler<RefreshRequestedEventArgs> RefreshRequested;

        public event EventHandler<ViewChangeRequestedEventArgs> ViewChangeRequested;

        public event EventHandler<ViewChangedEventArgs> ViewChanged;

        public void OnRefreshRequested(RefreshRequestedEventArgs e) => RefreshRequested?.Invoke(this, e);

        /// <summary>
        ///     Asks every listener whether the current view may be left; any of them can set Cancel.
        /// </summary>
        public void OnViewChangRequested(ViewChangeRequestedEventArgs e) => ViewChangeRequested?.Invoke(this, e);

        public void OnViewChanged(ViewChangedEventArgs e) => ViewChanged?.Invoke(this, e);

        public class RefreshRequestedEventArgs : EventArgs
        {
            /// <summary>
            ///     True recreates the views; false asks them to refresh what they show.
            /// </summary>
            public bool Reset { get; set; } = true;
        }

        public class ViewChangeRequestedEventArgs : CancelEventArgs
        {
            public bool IsViewChangeAllowed => !Cancel;
        }

        public class ViewChangedEventArgs : EventArgs
        {
            public ViewChangedEventArgs(ViewType viewType, TableViewContext context)
            {
                ViewType = viewType;
                Context = context;
            }

            public ViewType ViewType { get; }

            public TableViewContext Context { get; }
        }
    }
}
