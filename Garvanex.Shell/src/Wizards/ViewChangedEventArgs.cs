using System;

namespace Garvanex.Shell.Views
{
    /// <summary>
    /// Raised by a multi-page view model when it switches to another page or grid: the view shows
    /// the page of <see cref="ViewType"/> and hands the shown page's view model back through
    /// <see cref="ViewModel"/> (null when that page has no view).
    /// </summary>
    public class ViewChangedEventArgs<TViewType> : EventArgs
    {
        public ViewChangedEventArgs(TViewType viewType)
        {
            ViewType = viewType;
        }

        public TViewType ViewType { get; }

        public object ViewModel { get; set; }
    }
}
