namespace Garvanex.Shell.ViewModels.DetailViews.Server.ExternalAudit
{
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Extensions;
    using Garvanex.Infrastructure.Validation;
    using Garvanex.Shell.Properties;
    using Garvanex.Shell.Views.DetailViews.Server.ExternalAudit;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a MySql view model
    /// </summary>
    [View(typeof(MySqlConnectionView))]
    public class MySqlConnectionViewModel : DatabaseConnectionViewModel
    {
        /// <summary>
        /// The database
        /// </summary>
        private string _database;

        /// <summary>
        /// The host
        /// </summary>
        private string _host;

        /// <summary>
        /// True if the model is new, false otherwise.
        /// </summary>
        private bool _isNew;

        /// <summary>
        /// The password
        /// </summary>
        private string _password;

        /// <summary>
        /// The port
        /// </summary>
        private int? _port;

        /// <summary>
        /// The username
        /// </summary>
        private string _username;

        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlConnectionViewModel" /> class.
        /// </summary>
        public MySqlConnectionViewModel()
        {
            // A null host is checked as an empty string, so an unset host fails this rule instead
            // of reaching the helper as null.
            this.AddValidationRule(() => this.Host, () => this, x => Infrastructure.Validation.ValidationHelpers.IsValidHostName(this.Host ?? ""), x => string.Format(Resources.GenericValidation_Field_NotValidHost_ErrorFormat));
            // An empty port is allowed here, and only a given value must pass the port check.
            this.AddValidationRule(() => this.Port, () => this, x => !this.Port.HasValue || Infrastructure.Validation.ValidationHelpers.IsValidPort(this.Port.Value), x => string.Format(Resources.GenericValidation_Field_NotValidPort_ErrorFormat));
            // Username and database must hold at least one non-whitespace character. The password
            // has no rule, so it may be empty.
            this.AddValidationRule(() => this.Username, () => this, x => string.IsNullOrWhiteSpace(this.Username) == false, x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
            this.AddValidationRule(() => this.Database, () => this, x => string.IsNullOrWhiteSpace(this.Database) == false, x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
        }

        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value>
        /// The database.
        /// </value>
        [NotifyPropertyChanged(false)]
        public string Database
        {
            get
            {
                return this._database;
            }
            set
            {
                // Update runs only when SetField reports a change, so assigning the same value
                // again triggers nothing.
                if (PropertyChangedNotifier.SetField(ref this._database, value))
                {
                    this.Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        [NotifyPropertyChanged(false)]
        public string Host
        {
            get
            {
                return this._host;
            }
            set
            {
                if (PropertyChangedNotifier.SetField(ref this._host, value))
                {
                    this.Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is new.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        [NotifyPropertyChanged(false)]
        public bool IsNew
        {
            get
            {
                return this._isNew;
            }
            set
            {
                if (PropertyChangedNotifier.SetField(ref this._isNew, value))
                {
                    this.Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        [NotifyPropertyChanged(false)]
        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                if (PropertyChangedNotifier.SetField(ref this._password, value))
                {
                    this.Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        [NotifyPropertyChanged(false)]
        public int? Port
        {
            get
            {
                return this._port;
            }
            set
            {
                if (PropertyChangedNotifier.SetField(ref this._port, value))
                {
                    this.Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        [NotifyPropertyChanged(false)]
        public string Username
        {
            get
            {
                return this._username;
            }
            set
            {
                if (PropertyChangedNotifier.SetField(ref this._username, value))
                {
                    this.Update();
                }
            }
        }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <returns>
        /// Connection string value
        /// </returns>
        public override string GetConnectionString()
        {
            // A missing port falls back to 3306, which is why the port rule accepts an empty
            // value. A null Port gives "Port=3306".
            string port = (this.Port ?? 3306).ToString();
            string host = this.Host.Get(x => x.Trim());
            string database = this.Escape(this.Database.Get(x => x.Trim()));
            string user = this.Escape(this.Username.Get(x => x.Trim()));
            // The password is trimmed, so spaces around it are left out of the connection string.
            // GetData still stores them untrimmed.
            string password = this.Escape(this.Password.Get(x => x.Trim()));
            return $"Persist Security Info=False;database={database};server={host};Port={port};user id={user};Password={password};Pooling=true;Min Pool Size=5;Max Pool Size=100";
        }

        /// <summary>
        /// Gets the display connection information.
        /// </summary>
        /// <returns>
        /// Display connection string value
        /// </returns>
        public override string GetDisplayConnectionInfo()
        {
            string port = (this.Port ?? 3306).ToString();
            string host = this.Host.Get(x => x.Trim());
            string database = this.Database.Get(x => x.Trim());
            string user = this.Username.Get(x => x.Trim());
            string password = this.Escape(this.Password.Get(x => x.Trim()));
            // The password is always shown as the same eight asterisks, whatever its length or
            // content.
            return $"Persist Security Info=False;database={database};server={host};Port={port};user id={user};Password={"********"};Pooling=true;Min Pool Size=5;Max Pool Size=100";
        }

        /// <summary>
        /// Escapes the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Escaped value</returns>
        private string Escape(string text)
        {
            if (text == null) return null;
            if (text.Contains("'") || text.Contains("\"") || text.Contains(";")) return string.Format("\"{0}\"", text.Replace("\"", "\"\""));
            return text;
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetData(string value)
        {
            // Stored data that cannot be read resets every field to null rather than keeping
            // values from an earlier load. For example, the JSON text "null" deserializes to a
            // null MySqlData, so the first read of data.Username throws and lands in the catch.
            try
            {
                // Assignments run one property at a time, and each change calls Update. One load
                // can therefore call Update up to five times.
                MySqlData data = JsonConvert.DeserializeObject<MySqlData>(value);
                this.Username = data.Username;
                this.Host = data.Host;
                this.Port = data.Port;
                this.Database = data.Database;
                this.Password = data.Password;
            }
            catch (System.Exception)
            {
                this.Username = null;
                this.Host = null;
                this.Port = null;
                this.Database = null;
                this.Password = null;
            }
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>Data String</returns>
        public override string GetData()
        {
            // The values are stored as entered, without trimming. Trimming is applied only when
            // the connection strings are built.
            var data = new MySqlData
            {
                Username = this.Username,
                Host = this.Host,
                Port = this.Port,
                Database = this.Database,
                Password = this.Password,
            };

            // The property names of MySqlData are the JSON keys. Renaming one stops earlier saved
            // settings from loading through SetData, and that field then comes back as null.
            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// Represents MySql connection settings
        /// </summary>
        private class MySqlData
        {
            /// <summary>
            /// Gets or sets the username.
            /// </summary>
            /// <value>
            /// The username.
            /// </value>
            public string Username { get; set; }

            /// <summary>
            /// Gets or sets the host.
            /// </summary>
            /// <value>
            /// The host.
            /// </value>
            public string Host { get; set; }

            /// <summary>
            /// Gets or sets the port.
            /// </summary>
            /// <value>
            /// The port.
            /// </value>
            public int? Port { get; set; }

            /// <summary>
            /// Gets or sets the password.
            /// </summary>
            /// <value>
            /// The password.
            /// </value>
            public string Password { get; set; }

            /// <summary>
            /// Gets or sets the database.
            /// </summary>
            /// <value>
            /// The database.
            /// </value>
            public string Database { get; set; }
        }
    }
}
