using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Shell;
using Garvanex.Shell.Views.Common.Login;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// The client logged in to a central-server stand-in as admin, with its main window shown, as the program
    /// starts it; disposing logs out.
    /// </summary>
    internal sealed class MainWindowSession : IDisposable
    {
        private readonly LoginView _login;

        public MainWindowSession(int port)
        {
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-shell-tests-" + Guid.NewGuid().ToString("N")));
            var settings = Globals.ConsoleApplication.Settings;
            settings.Host = "127.0.0.1";
            settings.Port = port;
            settings.UserName = "admin";
            _login = new LoginView(settings);
            _login.Controls.Find("Password", true).Single().Text = "admin";
            _login.LogIn();
            Form = Program.CreateMainForm(_login.Session);
            Form.Show();
            Application.DoEvents();
        }

        public Form Form { get; }

        /// <summary>
        /// Runs the UI loop until the condition holds (at most 20 s).
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(20))
                    throw new TimeoutException("the condition did not come true");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static T FindControl<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                    return found;
                var inner = FindControl<T>(child);
                if (inner != null)
                    return inner;
            }

            return null;
        }

        public void Dispose()
        {
            Globals.CloseCurrentSession();
            Form.Dispose();
            Globals.Reset();
            _login.Dispose();
        }
    }
}
