/*
 * AboutViewModel fills ClientText at construction, but ServerText and LicenseText only when
 * LoadAsync completes; both of those setters raise change notifications. AboutView copies
 * ClientText once and binds the other two through action bindings, so those labels update if
 * LoadAsync finishes after the dialog is shown. A single footer button takes both the accept and
 * the cancel role, and it runs CloseCommand.
 */
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.MainView.About
{
    /// <summary>
    /// The About dialog: the client's version and, once <see cref="LoadAsync"/> has read them, the connected server
    /// and the licence type.
    /// </summary>
    [View(typeof(AboutView))]
    public class AboutViewModel : DialogViewModel
    {
        private string _serverText = string.Empty;
        private string _licenseText = string.Empty;

        public AboutViewModel()
        {
            Caption = "About";
            // GetEntryAssembly returns null when the process was not started from a managed
            // executable, and this assembly is used instead.
            var assembly = Assembly.GetEntryAssembly() ?? typeof(AboutViewModel).Assembly;
            // Joins the assembly's name and its four-part version with a space.
            ClientText = assembly.GetName().Name + " " + assembly.GetName().Version;
            CloseCommand = new HardCommand(() => Close(true));
        }

        public string ClientText { get; }

        public string ServerText
        {
            get => _serverText;
            private set => SetField2(ref _serverText, value);
        }

        public string LicenseText
        {
            get => _licenseText;
            private set => SetField2(ref _licenseText, value);
        }

        public ICommand CloseCommand { get; }

        /// <summary>
        /// Reads the server and licence of the current session off the UI thread; without a session both stay empty.
        /// </summary>
        public async Task LoadAsync()
        {
            // The session is read once, so the background work uses this same session even if
            // Globals.CurrentSession changes in the meantime.
            var session = Globals.CurrentSession;
            if (session == null)
                return;

            // Reading Server and License runs on a pool thread, and the two strings come back as a
            // two-item array with the server text first.
            var info = await Task.Run(() =>
            {
                var server = session.Server;
                // A server gives its title followed by "(host:port)"; with no server the text is
                // empty.
                var serverText = server == null ? string.Empty : server.Title + " (" + server.Host + ":" + server.Port + ")";
                var licenseText = session.License == null ? string.Empty : session.License.Type.ToString();
                return new[] { serverText, licenseText };
            });

            // These are assigned after the await on the caller's synchronization context, so when
            // LoadAsync is called from the UI thread the change notifications arrive there.
            ServerText = info[0];
            LicenseText = info[1];
        }
    }

    /// <summary>
    /// Shows an <see cref="AboutViewModel"/>: the client, server and licence lines above a Close button.
    /// </summary>
    public class AboutView : GarvanexXtraView, IDialogView
    {
        private readonly GarvanexLabel _client = new GarvanexLabel { Name = "_client", AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(12, 12, 12, 4) };
        private readonly GarvanexLabel _server = new GarvanexLabel { Name = "_server", AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(12, 4, 12, 4) };
        private readonly GarvanexLabel _license = new GarvanexLabel { Name = "_license", AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(12, 4, 12, 4) };
        private readonly DialogViewFooterControl _footer = new DialogViewFooterControl { Dock = DockStyle.Bottom, Name = "_footer" };

        public AboutView()
        {
            ViewModelType = typeof(AboutViewModel);
            _footer.CancelButton.Visible = false;
            _footer.OkButton.Text = "Close";
            // DialogResult None stops a click from closing the form by itself, so closing happens
            // only through the CloseCommand bound below.
            _footer.OkButton.DialogResult = DialogResult.None;
            // Docked controls are laid out starting from the last one added. The footer takes the
            // bottom first, and then the client, server and license lines stack from the top in
            // that order.
            Controls.Add(_license);
            Controls.Add(_server);
            Controls.Add(_client);
            Controls.Add(_footer);
            Size = new Size(420, 180);
        }

        public new AboutViewModel ViewModel
        {
            get => (AboutViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        public IButtonControl AcceptButton => _footer.OkButton;

        /// <summary>
        /// The cancel role also points at the Close button, because the dialog has no Cancel
        /// button.
        /// </summary>
        public IButtonControl CancelButton => _footer.OkButton;

        public IDialogViewModel DialogViewModel => ViewModel;

        protected override void BindViewModel()
        {
            base.BindViewModel();

            var viewModel = ViewModel;
            _client.Text = viewModel.ClientText;
            // The action reruns on every ServerText change and writes "Server: " before the text,
            // so until LoadAsync finishes the label shows only the prefix.
            ControlBindings.AddActionPropertyBinding(_server, viewModel, x => x.ServerText, (label, text) => label.Text = "Server: " + text);
            ControlBindings.AddActionPropertyBinding(_license, viewModel, x => x.LicenseText, (label, text) => label.Text = "License: " + text);
            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.CloseCommand);
        }
    }
}
