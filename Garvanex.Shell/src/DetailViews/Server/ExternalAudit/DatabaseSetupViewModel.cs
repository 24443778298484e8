/*
 * Dialog view model behind DatabaseSetupView: it offers a list of database types and, when
 * DatabaseType changes, swaps Connection to the connection view model for that type. One
 * connection view model is kept per type and created on first use, so values entered for a type
 * survive switching away and back. OK validates before closing with true, and Cancel closes with
 * false.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.ViewModels.DetailViews.Server.ExternalAudit;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    public class DatabaseSetupViewModel : DialogViewModel
    {
        /// <summary>
        /// Source for the type lookup: None, SqlServer, PostgreSql and MySql, in that order.
        /// </summary>
        public BindingList<DatabaseType> DatabaseTypes;

        public DatabaseSetupViewModel()
        {
            DatabaseTypes = new BindingList<DatabaseType>
            {
                DatabaseType.None,
                DatabaseType.SqlServer,
                DatabaseType.PostgreSql,
                DatabaseType.MySql
            };


            Caption = Resources.DatabaseSetupViewModel_DatabaseSetupViewModel_Database_connection;
            IconBitmap = (Bitmap)ImageHelper.GetImage16(ImageType.DatabaseConnection);

            // Both commands are registered with the base class and also exposed through OkCommand
            // and CancelCommand, which the view binds to its footer buttons.
            var okCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            OkCommand = okCommand;
            base.RegisterCommand(okCommand);

            var cancelCommand = new HardCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
            base.RegisterCommand(cancelCommand);
            CancelCommand = cancelCommand;
        }

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        protected virtual bool CanExecuteCancelCommand()
        {
            return true;
        }

        protected virtual void ExecuteCancelCommand()
        {
            Close(false);
        }

        protected virtual bool CanExecuteOkCommand()
        {
            return true;
        }

        protected virtual void ExecuteOkCommand()
        {
            // When validation fails the error is raised and the dialog stays open; only a valid
            // model closes with a true result.
            if (!this.Validate())
            {
                this.RaiseValidationError();
                return;
            }

            Close(true);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges(TrackChangesDetectionOptions.RunValidation)]
        public DatabaseConnectionViewModel Connection
        {
            get { return _connection; }
            private set
            {
                // Update runs only when SetSubmodel reports that a different submodel was set.
                if (this.SetSubmodel(ref _connection, value, "Connection"))
                {
                    Update();
                }
            }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public DatabaseType DatabaseType
        {
            get { return _databaseType; }
            set
            {
                // Setting the same type again does nothing, not even the Connection swap.
                if (PropertyChangedNotifier.SetField(ref _databaseType, value))
                {
                    Update();

                    // Example: choosing SqlServer creates a SqlServerConnectionViewModel, choosing
                    // PostgreSql then creates a Postgres one, and choosing SqlServer again returns
                    // the first instance with its entered values. None clears Connection. Sqlite
                    // is not in DatabaseTypes, so its case is reached only when the property is
                    // set from code.
                    switch (_databaseType)
                    {
                        case DatabaseType.None:
                            Connection = null;
                            break;
                        case DatabaseType.SqlServer:
                            Connection = _sqlServerConnectionViewModel ?? (_sqlServerConnectionViewModel = new SqlServerConnectionViewModel());
                            break;
                        case DatabaseType.PostgreSql:
                            Connection = _postgresConnectionViewModel ?? (_postgresConnectionViewModel = new PostgresConnectionViewModel());
                            break;
                        case DatabaseType.MySql:
                            Connection = _mySqlConnectionViewModel ?? (_mySqlConnectionViewModel = new MySqlConnectionViewModel());
                            break;
                        case DatabaseType.Sqlite:
                            Connection = _sqliteConnectionViewModel ?? (_sqliteConnectionViewModel = new SqliteConnectionViewModel());
                            break;
                        default:
                            Connection = null;
                            break;
                    }
                }
            }
        }

        private DatabaseType _databaseType;

        private DatabaseConnectionViewModel _connection;

        /// <summary>
        /// Connection view models created on first use, one per type, and kept for this view
        /// model's lifetime to back the reuse in the DatabaseType setter.
        /// </summary>
        private PostgresConnectionViewModel _postgresConnectionViewModel;
        private SqliteConnectionViewModel _sqliteConnectionViewModel;
        private SqlServerConnectionViewModel _sqlServerConnectionViewModel;
        private MySqlConnectionViewModel _mySqlConnectionViewModel;
    }
}
