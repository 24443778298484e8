/*
 * Lets a user enter a SQLite database path. The view binds its path text box to the view model's
 * Path while a view model is attached and clears those bindings when it is detached. The view
 * model validates Path, builds the connection string from Path alone, and stores Path in JSON
 * under the key Database. Username and Password are bindable here but are neither saved by GetData
 * nor used in either string.
 */
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Newtonsoft.Json;
using System;
using Garvanex.Infrastructure.Validation;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    public partial class SqliteConnectionView : GarvanexXtraView
    {
        /// <summary>
        /// The handlers are attached after InitializeComponent, so _path already exists when a view
        /// model binds.
        /// </summary>
        public SqliteConnectionView()
        {
            InitializeComponent();
            ViewModelBinding += GenericDatabaseSetupView_ViewModelBinding;
            ViewModelUnbinding += GenericDatabaseSetupView_ViewModelUnbinding;
        }

        private void GenericDatabaseSetupView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Drops the bindings made when the view model was attached, so the next binding starts
            // from an empty set.
            ControlBindings.Clear();
        }

        private void GenericDatabaseSetupView_ViewModelBinding(object sender, EventArgs e)
        {
            // The attached ViewModel must be a SqliteConnectionViewModel, otherwise this cast
            // throws.
            var vm = (SqliteConnectionViewModel)ViewModel;
            ControlBindings.AddBinding(_path.TextEdit, x => x.EditValue, vm, x => x.Path);
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });
            // The key is the property name taken from the lambda, so it stays in step if Path is
            // renamed. The value is the text box caption.
            vm.FieldNames[ReflectionHelpers.GetPropertyName<SqliteConnectionViewModel, string>(x => x.Path)] = _path.Caption;
        }
    }

    [View(typeof(SqliteConnectionView))]
    public class SqliteConnectionViewModel : DatabaseConnectionViewModel
    {
        private string _path;
        private string _username;
        private string _password;

        public SqliteConnectionViewModel()
        {
            // Path is passed as is, so a null path is left to IsValidPath to judge.
            AddValidationRule<SqliteConnectionViewModel, string>(() => Path, () => this, x => ValidationHelpers.IsValidPath(Path), x => string.Format(Properties.Resources.GenericValidation_Field_NotValidPath_ErrorFormat));
        }

        #region Bound Properties

        [NotifyPropertyChanged(false)]
        public string Path
        {
            get { return _path; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _path, value))
                    Update();
            }
        }


        [NotifyPropertyChanged(false)]
        public string Username
        {
            get { return _username; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _username, value))
                    Update();
            }
        }

        [NotifyPropertyChanged(false)]
        public string Password
        {
            get { return _password; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _password, value))
                    Update();
            }
        }

        #endregion Bound Properties

        public override string GetConnectionString()
        {
            // Path is inserted untrimmed and unescaped. For example, C:\data\audit.db gives "Data
            // Source=C:\data\audit.db;Pooling=true;Min Pool Size=5;Max Pool Size=100".
            return string.Format(@"Data Source={0};" + "Pooling=true;Min Pool Size=5;Max Pool Size=100", Path);
        }

        public override string GetDisplayConnectionInfo()
        {
            // Matches GetConnectionString, since this string holds no secret to mask.
            return string.Format(@"Data Source={0};" + "Pooling=true;Min Pool Size=5;Max Pool Size=100", Path);
        }

        public override void SetData(string value)
        {
            try
            {
                var result = JsonConvert.DeserializeObject<SqliteData>(value);
                // Only the Database key is read, and any Username or Password keys in the JSON are
                // ignored.
                Path = result.Database;
            }
            catch (Exception)
            {
                // Any failure, including a JSON null that makes result null, leaves Path cleared.
                Path = null;
            }
        }

        public override string GetData()
        {
            // Only Path is set, so the serialized Username and Password keys carry null.
            var result = new SqliteData
            {
                Database = Path
            };
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Its Database key holds the file path, which keeps the key in line with the other
        /// connection data classes.
        /// </summary>
        private class SqliteData
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public string Database { get; set; }
        }
    }
}
