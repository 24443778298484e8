using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport
{
    /// <summary>
    /// Asks which of a data source profile and its time-series database to export or import. An
    /// object that is not there cannot be chosen.
    /// </summary>
    public class ImportExportDialogViewModel : DialogViewModel
    {
        private string _heading;
        private bool _isDataSourceSelected;
        private bool _isDatabaseSelected;

        public ImportExportDialogViewModel()
        {
            OkCommand = new HardCommand(() => Close(true), () => IsDataSourceSelected || IsDatabaseSelected);
            CancelCommand = new HardCommand(() => Close(false));
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public string Heading
        {
            get => _heading;
            set => SetField(ref _heading, value);
        }

        /// <summary>
        /// Title of the profile, null when there is none.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public string DataSourceTitle { get; private set; }

        /// <summary>
        /// Title of the database, null when there is none.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public string DatabaseTitle { get; private set; }

        [NotifyPropertyChanged(false)]
        public bool HasDataSource => DataSourceTitle != null;

        [NotifyPropertyChanged(false)]
        public bool HasDatabase => DatabaseTitle != null;

        public bool IsDataSourceSelected
        {
            get => _isDataSourceSelected;
            set
            {
                if (SetField(ref _isDataSourceSelected, value && HasDataSource))
                    Update();
            }
        }

        public bool IsDatabaseSelected
        {
            get => _isDatabaseSelected;
            set
            {
                if (SetField(ref _isDatabaseSelected, value && HasDatabase))
                    Update();
            }
        }

        /// <summary>
        /// The objects offered; each one present starts chosen.
        /// </summary>
        public void SetItems(DataSourceProfile dataSourceProfile, TimeSeriesDatabase timeSeriesDatabase)
        {
            DataSourceTitle = dataSourceProfile?.Title;
            DatabaseTitle = timeSeriesDatabase?.Title;
            _isDataSourceSelected = HasDataSource;
            _isDatabaseSelected = HasDatabase;
            Update();
        }
    }
}
