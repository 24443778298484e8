/*
 * The test command sets Status to a progress text and then awaits TestCloudConnectionAsync. That
 * method waits for the parent's load, parses the saved cloud address, and tries a TCP connection
 * to its host and port within five seconds. Every outcome it handles, including a SocketException,
 * comes back as a message string. CloudStatusPageView shows Status in a label bound one way and
 * runs the command from its button.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    /// <summary>
    /// Whether the cloud service the server is linked to answers at its address.
    /// </summary>
    [View(typeof(CloudStatusPageView))]
    public class CloudStatusPageViewModel : PageViewModel
    {
        /// <summary>
        /// Caps how long the test waits for the connect before it reports that the service does not
        /// answer.
        /// </summary>
        private const int ConnectTimeoutMilliseconds = 5000;

        private string _status;

        public CloudStatusPageViewModel(CloudConnectorViewModel parent)
        {
            Parent = parent;
            TestCloudConnectionCommand = new HardCommand(ExecuteTestCloudConnectionCommand);
        }

        public CloudConnectorViewModel Parent { get; }

        public ICommand TestCloudConnectionCommand { get; }

        public string Status
        {
            get => _status;
            private set => SetField(ref _status, value);
        }

        private async void ExecuteTestCloudConnectionCommand()
        {
            Status = "Testing the connection...";
            // The first text stays on screen while the awaited test runs, and the result then
            // replaces it.
            Status = await TestCloudConnectionAsync();
        }

        /// <summary>
        /// Opens a connection to the host and port of the server's cloud address.
        /// </summary>
        public async Task<string> TestCloudConnectionAsync()
        {
            // Waiting for the parent's load makes CloudUrl hold the loaded address.
            await Parent.LoadTask();
            var url = Parent.CloudUrl;
            if (string.IsNullOrWhiteSpace(url))
                return "The server is not linked to a cloud service.";
            // Only absolute addresses, which carry a scheme, get past this check.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return "The cloud service address is not valid: " + url;

            using (var client = new TcpClient())
            {
                // When the address names no port, Uri.Port gives the scheme's default, for example
                // 443 for https.
                var connect = client.ConnectAsync(uri.Host, uri.Port);
                // If the delay finishes first, the connect is still pending, and leaving the using
                // block disposes the client.
                if (await Task.WhenAny(connect, Task.Delay(ConnectTimeoutMilliseconds)) != connect)
                    return "The cloud service at " + uri.Authority + " does not answer.";
                try
                {
                    await connect;
                }
                catch (SocketException ex)
                {
                    // Only a SocketException is turned into a message, with ex.Message giving the
                    // system's reason.
                    return "The cloud service at " + uri.Authority + " cannot be reached: " + ex.Message;
                }

                return "Connected to the cloud service at " + uri.Authority + ".";
            }
        }
    }

    public class CloudStatusPageView : GarvanexXtraView
    {
        private readonly Label _status = new Label { Dock = DockStyle.Top, AutoSize = true, Name = "_status" };
        private readonly Button _test = new Button { Dock = DockStyle.Top, AutoSize = true, Text = "Test the connection", Name = "_test" };

        public CloudStatusPageView()
        {
            // Controls docked to the top are laid out starting from the last one added, so the
            // button sits above the status label.
            Controls.Add(_status);
            Controls.Add(_test);
            ViewModelType = typeof(CloudStatusPageViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (CloudStatusPageViewModel)ViewModel;
            ControlBindings.AddOneWayBinding(_status, x => x.Text, viewModel, x => x.Status);
            ControlBindings.AddCommandBinding(_test, viewModel.TestCloudConnectionCommand);
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
        }
    }
}
