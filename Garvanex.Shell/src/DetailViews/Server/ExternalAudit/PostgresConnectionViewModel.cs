/*
 * Holds the fields of a PostgreSQL connection for its bound view, validates them, and turns them
 * into a connection string, a masked display string, or a JSON blob for storage. Each property
 * setter stores the value through PropertyChangedNotifier.SetField and calls Update only when the
 * value actually changed. GetData serializes the five connection fields through the private data
 * class, and SetData reads them back, clearing all five when deserialization fails. IsNew is not
 * part of the stored JSON. An empty Port falls back to 5432 whenever a string is built.
 */
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Newtonsoft.Json;
using System;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    [View(typeof(PostgresConnectionView))]
    public class PostgresConnectionViewModel : DatabaseConnectionViewModel
    {
        private string _database;
        private string _host;
        private bool _isNew;
        private string _password;
        private int? _port;
        private string _username;

        public PostgresConnectionViewModel()
        {
            // A null Host is checked as an empty string, so the host check still runs instead of
            // the lambda meeting a null. Database and Password have no rule here.
            AddValidationRule<PostgresConnectionViewModel, string>(() => Host, () => this, x => ValidationHelpers.IsValidHostName(Host ?? ""), x => string.Format(Properties.Resources.GenericValidation_Field_NotValidHost_ErrorFormat));
            // An empty Port passes. Only a value that has been set is checked, because the
            // connection strings supply 5432 in its place.
            AddValidationRule<PostgresConnectionViewModel, int?>(() => Port, () => this, x => Port.HasValue == false || ValidationHelpers.IsValidPort(Port.Value), x => string.Format(Properties.Resources.GenericValidation_Field_NotValidPort_ErrorFormat));
            // A username made only of spaces is rejected, the same as a missing one.
            AddValidationRule<PostgresConnectionViewModel, string>(() => Username, () => this, x => !string.IsNullOrWhiteSpace(Username), x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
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
        public string Host
        {
            get { return _host; }
            set
            {
                if (PropertyChangedNotifier.SetField(ref _host, value))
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
            // With Port null this gives "5432". With Port 6543 it gives "6543".
            string port = (Port ?? 5432).ToString();

            // Each value is trimmed and then escaped, so surrounding spaces never reach the
            // key/value pairs.
            string host = Escape(Host.Get(x => x.Trim()));
            string database = Escape(Database.Get(x => x.Trim()));
            string username = Escape(Username.Get(x => x.Trim()));
            // The password is trimmed and passed through Escape, which quotes it when it holds
            // characters that would otherwise split the key/value pair.
            string password = Escape(Password.Get(x => x.Trim()));
            // The pool settings are fixed. Only the five field values vary between connections.
            return $@"User id={username};Password={password};Host={host};Port={port};Database={database};Pooling=true;Minimum Pool Size=5;Maximum Pool Size=100;";
        }

        /// <summary>
        /// Builds the same key/value layout as GetConnectionString, but host, database and username
        /// appear unescaped and the password is always shown as eight asterisks.
        /// </summary>
        public override string GetDisplayConnectionInfo()
        {
            string port = (Port ?? 5432).ToString();

            string host = Host.Get(x => x.Trim());
            string database = Database.Get(x => x.Trim());
            string username = Username.Get(x => x.Trim());
            string password = Escape(Password.Get(x => x.Trim()));
            return $@"User id={username};Password={"********"};Host={host};Port={port};Database={database};Pooling=true;Minimum Pool Size=5;Maximum Pool Size=100;";
        }

        /// <summary>
        /// Returns the text as given, or wrapped in double quotes (inner quotes doubled) when it
        /// contains a semicolon, equals sign or quote character.
        /// </summary>
        private string Escape(string text)
        {
            // For example, p;w becomes "p;w", and a"b becomes "a""b". A single quote also triggers
            // the wrapping, but only double quotes are doubled.
            if (text == null || text.IndexOfAny(new[] { ';', '=', '"', '\'' }) < 0)
                return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Each assignment goes through a setter, so Update runs once for every field whose value
        /// differs from the current one.
        /// </summary>
        public override void SetData(string value)
        {
            try
            {
                // A JSON null deserializes to a null result, so the next line throws and control
                // ends up in the catch.
                var result = JsonConvert.DeserializeObject<PostresData>(value);
                Username = result.Username;
                Host = result.Host;
                Port = result.Port;
                Database = result.Database;
                Password = result.Password;
            }
            catch (Exception)
            {
                // All five fields are cleared, even ones that were already assigned before the
                // failure. A half-loaded set is therefore never kept.
                Username = null;
                Host = null;
                Port = null;
                Database = null;
                Password = null;
            }
        }

        /// <summary>
        /// Stores the raw property values, untrimmed and unescaped. Trimming and escaping happen
        /// only when a connection string is built.
        /// </summary>
        public override string GetData()
        {
            var result = new PostresData
            {
                Username = Username,
                Host = Host,
                Port = Port,
                Database = Database,
                Password = Password
            };
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Its property names are the JSON keys, so renaming one makes SetData no longer read data
        /// stored under the old name.
        /// </summary>
        private class PostresData
        {
            public string Username { get; set; }
            public string Host { get; set; }
            public int? Port { get; set; }
            public string Password { get; set; }
            public string Database { get; set; }
        }
    }
}
