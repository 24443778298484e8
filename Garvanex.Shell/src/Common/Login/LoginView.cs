/*
 * Login dialog built in code, with fields prefilled from the saved ConsoleApplicationSettings. OK
 * calls LogIn, which connects through Program.Connect and keeps the resulting Session. Only a
 * successful connection writes the entered host, port and user back to the settings and closes the
 * dialog with OK. A failure shows the exception message in the error label and leaves the dialog
 * open for another try. The password is not written to the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Data;

namespace Garvanex.Shell.Views.Common.Login
{
    /// <summary>
    ///     Asks for the central server's host and port and the user's name and password, and opens the session.
    ///     A refused login shows the error and stays open.
    /// </summary>
    internal class LoginView : Form
    {
        private readonly ConsoleApplicationSettings _settings;
        private readonly TextBox _host = new TextBox { Name = "Host" };
        /// <summary>
        /// Limits the port to the TCP range 1 to 65535.
        /// </summary>
        private readonly NumericUpDown _port = new NumericUpDown { Name = "Port", Minimum = 1, Maximum = 65535 };
        private readonly TextBox _user = new TextBox { Name = "User" };
        private readonly TextBox _password = new TextBox { Name = "Password", UseSystemPasswordChar = true };
        private readonly Label _error = new Label { Name = "Error", ForeColor = Color.Firebrick, AutoSize = true };

        public LoginView(ConsoleApplicationSettings settings)
        {
            _settings = settings;
            Text = "Login";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            _host.Text = settings.Host;
            // A saved port of 0 is raised to 1, since NumericUpDown throws for a value below its
            // Minimum.
            _port.Value = Math.Max(_port.Minimum, settings.Port);
            _user.Text = settings.UserName;

            // OK has no DialogResult of its own, so only a successful LogIn closes the form;
            // Cancel closes it with DialogResult.Cancel.
            var ok = new Button { Text = "OK", Name = "OK" };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (sender, e) => LogIn();
            AcceptButton = ok;
            CancelButton = cancel;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            // Each caption and its field fill one row of the two-column table.
            foreach (var (caption, control) in new (string, Control)[] { ("Host", _host), ("Port", _port), ("User", _user), ("Password", _password) })
            {
                control.Width = 220;
                layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
                layout.Controls.Add(control);
            }

            layout.Controls.Add(_error);
            // The error row and the button row span both columns.
            layout.SetColumnSpan(_error, 2);
            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
        }

        public Session Session { get; private set; }

        /// <summary>
        /// Built fresh on each read; the host is trimmed, but the user name and password are passed
        /// as typed.
        /// </summary>
        public ConnectionArgs ConnectionArgs => new ConnectionArgs
        {
            Host = _host.Text.Trim(),
            Port = (int)_port.Value,
            Username = _user.Text,
            Password = _password.Text
        };

        /// <summary>
        ///     Connects with what was entered; on success the entered host, port and user become the next defaults.
        /// </summary>
        public void LogIn()
        {
            try
            {
                // The finally block restores the default cursor on success and failure alike.
                Cursor = Cursors.WaitCursor;
                Session = Program.Connect(ConnectionArgs);
            }
            catch (Exception exception)
            {
                // Returning here skips the settings, so a failed attempt never changes the saved
                // defaults, and Session keeps its earlier value.
                _error.Text = exception.Message;
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            _settings.Host = _host.Text.Trim();
            _settings.Port = (int)_port.Value;
            _settings.UserName = _user.Text;
            _settings.Save();
            // Setting DialogResult closes the form when it is shown as a dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
