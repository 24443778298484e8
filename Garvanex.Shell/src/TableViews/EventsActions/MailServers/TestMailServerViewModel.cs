using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.TableViews.EventsActions.MailServers
{
    /// <summary>
    /// What a mail server test sends: the recipient, subject and body, and the server that sends it
    /// (the one the client is logged in to, unless another is chosen). OK needs a recipient.
    /// </summary>
    [View(typeof(TestMailServerView))]
    public class TestMailServerViewModel : DialogViewModel
    {
        private string _to;
        private string _subject;
        private string _body;
        private int _serverId;

        public TestMailServerViewModel()
        {
            Caption = Resources.TestMailServerViewModel_Caption;
            _serverId = Globals.CurrentSession.Server?.Id ?? 0;
            OkCommand = new HardCommand(() => Close(true), () => !string.IsNullOrWhiteSpace(To) && ServerId != 0);
            CancelCommand = new HardCommand(() => Close(false));
            ChangeServerCommand = new HardCommand(ExecuteChangeServerCommand);
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand ChangeServerCommand { get; }

        public string To
        {
            get => _to;
            set => SetField2(ref _to, value);
        }

        public string Subject
        {
            get => _subject;
            set => SetField2(ref _subject, value);
        }

        public string Body
        {
            get => _body;
            set => SetField2(ref _body, value);
        }

        /// <summary>
        /// The server that sends the test mail.
        /// </summary>
        public int ServerId
        {
            get => _serverId;
            set => SetField2(ref _serverId, value);
        }

        private void ExecuteChangeServerCommand()
        {
            IResource server = Globals.CurrentSession.DataReader.GetCachedItem<Server>(ServerId);
            if (Utils.SelectServerForDevice(ref server) && server != null)
                ServerId = server.Id;
        }
    }
}
