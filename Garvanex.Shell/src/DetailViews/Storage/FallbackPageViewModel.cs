/*
 * Lets the user edit the server's fallback storage activation timeout in seconds, while the server
 * keeps it in milliseconds. Load divides by 1000 and Save multiplies by 1000. A Bail-severity rule
 * keeps the value within 60 to 300 seconds.
 */
namespace Garvanex.Shell.Views.DetailViews.Storage
{
    using Garvanex.Infrastructure.Annotations;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Validation;
    using Garvanex.Views;
    using GarvanexServer = CentralServer;

    [View(typeof(FallbackPageView))]
    public class FallbackPageViewModel : PageViewModel
    {
        private readonly GarvanexServer.Server _server;
        [TrackChanges] private int _timeOut;

        public FallbackPageViewModel(GarvanexServer.Server server)
        {
            _server = server;

            this.AddValidationRule(() => this.FallbackStorageActivationTimeout, () => this,
                                   x => ValidationHelpers.IsInRange(x.FallbackStorageActivationTimeout, 60, 300),
                                   x =>
                                       string.Format(Properties.Resources.Validation_FieldValueMustBeInRangeFormat, 60, 300),
                                   ValidationSeverity.Bail);

            // Clears tracked changes so the starting value does not count as a user edit.
            ResetChanges();
        }

        [UsedImplicitly]
        public int FallbackStorageActivationTimeout
        {
            get => _timeOut;
            set => SetProperty2(ref _timeOut, value, nameof(FallbackStorageActivationTimeout));
        }

        public override void Load()
        {
            // Integer division truncates, so 90500 ms loads as 90 s and later saves back as 90000
            // ms.
            _timeOut = _server.FallbackStorageActivationTimeout / 1000;
            // The loaded value becomes the new baseline for change tracking.
            ResetChanges();
        }

        public override void Save()
        {
            _server.FallbackStorageActivationTimeout = _timeOut * 1000;
        }
    }
}
