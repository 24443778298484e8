/*
 * Holds the fields of a SQL Server connection for its bound view, validates them, and builds a
 * connection string, a masked display string, or a JSON blob for storage. Setters store through
 * PropertyChangedNotifier.SetField and call Update only on a real change. GetData saves the five
 * fields through the private data class, with Server kept under the key Host, and SetData loads
 * them back or clears them all on failure. The port is written after the server name with a comma,
 * and only when it is not the default.
 */
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    [View(typeof(SqlServerConnectionView))]
    public class SqlServerConnectionViewModel : DatabaseConnectionViewModel
    {
        private string _database;
        private string _server;
        private bool _isNew;
        private string _password;
        private int? _port;
        private string _username;

        public SqlServerConnectionViewModel()
        {
            // Database must contain a non-space character here, while Server has no rule of its
            // own.
            AddValidationRule<SqlServerConnectionViewModel, string>(() => Database, () => this, x => !string.IsNullOrWhiteSpace(Database), x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
            // An unset Port passes, and the connection string then names no port.
            AddValidationRule<SqlServerConnectionViewModel, int?>(() => Port, () => this, x => Port.HasValue == false || ValidationHelpers.IsValidPort(Port.Value), x => string.Format(Properties.Resources.GenericValidation_Field_NotValidPort_ErrorFormat));
            AddValidationRule<SqlServerConnectionViewModel, string>(() => Username, () => this, x => !string.IsNullOrWhiteSpace(Username), x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
        }

        #region Bound Properties

        [NotifyPropertyChanged(false)]
        public string Database
        {
            get { return _database; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _database, value))
                    Update();
            }
        }

        [NotifyPropertyChanged(false)]
        public string Server
        {
            get { return _server; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _server, value))
                    Update();
            }
        }

        [NotifyPropertyChanged(false)]
        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _isNew, value))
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

        [NotifyPropertyChanged(false)]
        public int? Port
        {
            get { return _port; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _port, value))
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

        #endregion Bound Properties

        public override string GetConnectionString()
        {
            // Port null, 1433 or -1 gives no suffix. Port 1500 gives ",1500", so server myhost
            // becomes myhost,1500.
            string portInfo = Port == null || Port == 1433 || Port == -1 ? null : string.Format(",{0}", Port.Value);

            // The server name is trimmed but not escaped. Concatenating a null suffix leaves the
            // trimmed name unchanged.
            string server = ((Server.Get(x => x.Trim()) + portInfo));
            string database = Escape(Database.Get(x => x.Trim()));
            string username = Escape(Username.Get(x => x.Trim()));
            string password = Escape(Password.Get(x => x.Trim()));
            // Persist Security Info and the pool sizes are fixed. Only the four field values vary.
            return string.Format("Persist Security Info=False;database={0};server={1};user id={2};Password={3};Pooling=true;Min Pool Size=5;Max Pool Size=100", database, server, username, password);
        }

        /// <summary>
        /// Same layout as GetConnectionString, except that database and username are left unescaped
        /// and the password is always replaced by eight asterisks.
        /// </summary>
        public override string GetDisplayConnectionInfo()
        {
            string portInfo = Port == null || Port == 1433 || Port == -1 ? null : string.Format(",{0}", Port.Value);

            string server = ((Server.Get(x => x.Trim()) + portInfo));
            string database = Database.Get(x => x.Trim());
            string username = Username.Get(x => x.Trim());
            string password = Escape(Password.Get(x => x.Trim()));
            return string.Format("Persist Security Info=False;database={0};server={1};user id={2};Password={3};Pooling=true;Min Pool Size=5;Max Pool Size=100", database, server, username, "********");
        }

        /// <summary>
        /// Null stays null. Text containing ', " or ; is wrapped in double quotes with inner double
        /// quotes doubled, so pa;ss becomes "pa;ss". Unlike the PostgreSQL version, an equals sign
        /// does not trigger quoting here.
        /// </summary>
        private string Escape(string text)
        {
            if (text == null) return null;
            if (text.Contains("'") || text.Contains("\"") || text.Contains(";")) return string.Format("\"{0}\"", text.Replace("\"", "\"\""));
            return text;
        }

        /// <summary>
        /// The JSON key Host is read into Server. Data saved by GetData therefore round-trips.
        /// </summary>
        public override void SetData(string value)
        {
            try
            {
                // A JSON null yields a null result, so the next line throws and the catch clears
                // the fields.
                var result = JsonConvert.DeserializeObject<SqlServerData>(value);
                Username = result.Username;
                Server = result.Host;
                Port = result.Port;
                Database = result.Database;
                Password = result.Password;
            }
            catch (Exception)
            {
                // Every field is reset together, including any that were assigned before the
                // exception.
                Username = null;
                Server = null;
                Port = null;
                Database = null;
                Password = null;
            }
        }

        /// <summary>
        /// Raw, untrimmed values are saved. Escaping and the port suffix are applied only when a
        /// string is built.
        /// </summary>
        public override string GetData()
        {
            var result = new SqlServerData
            {
                Username = Username,
                Host = Server,
                Port = Port,
                Database = Database,
                Password = Password
            };
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Uses the same JSON key names as the PostgreSQL data class.
        /// </summary>
        private class SqlServerData
        {
            public string Username { get; set; }
            public string Host { get; set; }
            public int? Port { get; set; }
            public string Password { get; set; }
            public string Database { get; set; }
        }
    }
}
