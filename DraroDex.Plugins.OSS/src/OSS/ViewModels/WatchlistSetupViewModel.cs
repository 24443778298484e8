namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Which watchlists the user may set up (permission granted and a camera running the
    /// application); drives the tabs of the watchlist setup window.
    /// </summary>
    public class WatchlistSetupViewModel : ViewModelBase
    {
        public WatchlistSetupViewModel(bool hasFaceWatchlistPermission, bool hasPeoplewatchlistPermission, bool hasVehiclewatchlistPermission,
            bool hasLPRWatchlistPermission, bool hasOCRWatchlistPermission, bool hasContainerWatchlistPermission)
        {
            HasFaceWatchlistPermission = hasFaceWatchlistPermission;
            HasPeoplewatchlistPermission = hasPeoplewatchlistPermission;
            HasVehiclewatchlistPermission = hasVehiclewatchlistPermission;
            HasLPRWatchlistPermission = hasLPRWatchlistPermission;
            HasOCRWatchlistPermission = hasOCRWatchlistPermission;
            HasContainerWatchlistPermission = hasContainerWatchlistPermission;
        }

        public bool HasFaceWatchlistPermission { get; }
        public bool HasPeoplewatchlistPermission { get; }
        public bool HasVehiclewatchlistPermission { get; }
        public bool HasLPRWatchlistPermission { get; }
        public bool HasOCRWatchlistPermission { get; }
        public bool HasContainerWatchlistPermission { get; }
    }
}
