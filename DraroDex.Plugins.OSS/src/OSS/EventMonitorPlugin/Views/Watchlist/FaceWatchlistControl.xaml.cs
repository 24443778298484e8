using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views
{
    /// <summary>
    /// The face watchlist tab of the watchlist setup: the search (ConditionSearchControl, bound
    /// to ConditionSearchViewModel) and the registration buttons (FaceWatchlistViewModel).
    /// </summary>
    public partial class FaceWatchlistControl : UserControl
    {
        public FaceWatchlistControl()
        {
            InitializeComponent();
        }
    }
}
