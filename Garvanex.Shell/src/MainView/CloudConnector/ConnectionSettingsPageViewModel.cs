using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    /// <summary>
    /// The address of the cloud service the server is linked to, kept by the server as its
    /// CloudServiceUrl setting.
    /// </summary>
    [View(typeof(ConnectionSettingsPageView))]
    public class ConnectionSettingsPageViewModel : PageViewModel
    {
        public const string CloudServiceUrlSetting = "CloudServiceUrl";

        private string _cloudUrl;

        public ConnectionSettingsPageViewModel(CloudConnectorViewModel parent)
        {
            Parent = parent;
        }

        public CloudConnectorViewModel Parent { get; }

        [TrackChanges]
        public string CloudUrl
        {
            get => _cloudUrl;
            set => SetProperty2(ref _cloudUrl, value, nameof(CloudUrl));
        }

        /// <summary>
        /// Shows the server's address once the dialog has read it.
        /// </summary>
        public override async void Load()
        {
            base.Load();
            await Parent.LoadTask();
            CloudUrl = Parent.CloudUrl;
            ResetChanges();
        }

        /// <summary>
        /// Adds the change of the address to the request when it differs from the server's.
        /// </summary>
        public void Save(UpdateRequest request)
        {
            if ((CloudUrl ?? string.Empty) != (Parent.CloudUrl ?? string.Empty))
                AddSettingChange(request, CloudUrl);
        }

        /// <summary>
        /// Sets the server's cloud address setting to the url (creating it), or deletes it for an empty url.
        /// </summary>
        public static void AddSettingChange(UpdateRequest request, string url)
        {
            var setting = Globals.CurrentSession.DataReader.GetData<Setting>().Values.FirstOrDefault(x => x.Name == CloudServiceUrlSetting);
            if (string.IsNullOrWhiteSpace(url))
            {
                if (setting != null)
                    request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Delete, setting));
                return;
            }

            var changed = setting == null
                ? new Setting { Id = Globals.CurrentSession.IdGenerator.GetNextId(), Name = CloudServiceUrlSetting }
                : (Setting)setting.Clone();
            changed.Value = url.Trim();
            request.UpdateRequestObjects.Add(new UpdateRequestObject(setting == null ? RequestOperationType.New : RequestOperationType.Update, changed));
        }
    }

    public class ConnectionSettingsPageView : GarvanexXtraView
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, AutoSize = true, Text = "Cloud service address" };
        private readonly TextBox _cloudUrl = new TextBox { Dock = DockStyle.Top, Name = "_cloudUrl" };

        public ConnectionSettingsPageView()
        {
            Controls.Add(_cloudUrl);
            Controls.Add(_caption);
            ViewModelType = typeof(ConnectionSettingsPageViewModel);
        }

        protected override void BindViewModel()
        {
            ControlBindings.AddBinding(_cloudUrl, x => x.Text, (ConnectionSettingsPageViewModel)ViewModel, x => x.CloudUrl, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
        }
    }
}
