/*
 * Lays out the OPC client configuration fields in a two-column table. When the view model is
 * bound, it ties them to the dialog view model reached through the page wrapper. Text fields write
 * back as the user types. The server box is read-only and shows the title of the chosen server id,
 * and the button beside it runs the select-server command. The password box works through the view
 * model's PasswordBlock. The method also fills the view model's FieldNames with captions and
 * registers an error manager on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.OpcClientConfig
{
    /// <summary>
    /// Details page of an OPC client configuration. Its view model is the dialog's page wrapper; the
    /// fields are those of the dialog's <see cref="OpcClientConfigViewModel"/>.
    /// </summary>
    public class OpcClientConfigDetailPageView : DetailView
    {
        private readonly TableLayoutPanel _table;
        private readonly GarvanexTextBox _title;
        private readonly GarvanexTextBox _server;
        private readonly GarvanexSimpleButton _selectServer;
        private readonly GarvanexTextBox _host;
        private readonly GarvanexTextBox _progId;
        private readonly GarvanexTextBox _username;
        private readonly GarvanexCheckedPasswordBox2 _password;

        public OpcClientConfigDetailPageView()
        {
            // Column 0 sizes to its content and column 1 takes the rest. Only the select-server
            // button uses column 1, in the server's row.
            _table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(12) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _title = NewTextBox("_title", Resources.ResourceView_TitleColumn_Caption);
            _server = NewTextBox("_server", Resources.OpcClientConfigDetailPageView_Server_Caption);
            // Read-only because the server changes only through the select button. The box shows a
            // title, not an id.
            _server.Edit.Properties.ReadOnly = true;
            _selectServer = new GarvanexSimpleButton { Name = "_selectServer", Text = Resources.OpcClientConfigDetailPageView_SelectServer, AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            _host = NewTextBox("_host", Resources.OpcClientConfigDetailPageView_Host_Caption);
            _progId = NewTextBox("_progId", Resources.OpcClientConfigDetailPageView_ProgId_Caption);
            _username = NewTextBox("_username", Resources.OpcClientConfigDetailPageView_Username_Caption);
            _password = new GarvanexCheckedPasswordBox2 { Name = "_password", Caption = Resources.OpcClientConfigDetailPageView_Password_Caption, AutoSize = true, EditMaximumSize = new Size(380, 0), IsReenterPasswordEnabled = false };
            _password.CheckEditProperties.Caption = Resources.OpcClientConfigDetailPageView_SetPassword;
            _table.Controls.Add(_title, 0, 0);
            _table.Controls.Add(_server, 0, 1);
            _table.Controls.Add(_selectServer, 1, 1);
            _table.Controls.Add(_host, 0, 2);
            _table.Controls.Add(_progId, 0, 3);
            _table.Controls.Add(_username, 0, 4);
            _table.Controls.Add(_password, 0, 5);
            Controls.Add(_table);
            Name = "OpcClientConfigDetailPageView";
            Size = new Size(520, 360);
        }

        /// <summary>
        /// Every text row gets the same 380-pixel edit width cap as the password box.
        /// </summary>
        private static GarvanexTextBox NewTextBox(string name, string caption)
        {
            return new GarvanexTextBox { Name = name, Caption = caption, AutoSize = true, EditMaximumSize = new Size(380, 0) };
        }

        protected override void BindViewModel()
        {
            // The page's own view model is the wrapper. Its ParentViewModel must be an
            // OpcClientConfigViewModel, or this cast throws.
            var viewModel = (OpcClientConfigViewModel)((GarvanexPageViewModel)ViewModel).ParentViewModel;

            // The converters box the string for the editor and read back only strings, so any
            // other edit value is stored as null. OnPropertyChanged writes back on each keystroke.
            ControlBindings.AddBinding(_title.Edit, x => x.EditValue, viewModel, x => x.Title, x => (object)x, x => x as string, DataSourceUpdateMode.OnPropertyChanged);
            // One way only: the server id becomes the cached server's display title for the box.
            // Nothing is written back from the box.
            ControlBindings.AddOneWayBinding(_server.Edit, x => x.EditValue, viewModel, x => x.ServerId,
                x => (object)Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Server>(x).GetDisplayTitle());
            ControlBindings.AddCommandBinding(_selectServer, viewModel.SelectServerIdCommand);
            ControlBindings.AddBinding(_host.Edit, x => x.EditValue, viewModel, x => x.Host, x => (object)x, x => x as string, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_progId.Edit, x => x.EditValue, viewModel, x => x.ProgId, x => (object)x, x => x as string, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_username.Edit, x => x.EditValue, viewModel, x => x.Username, x => (object)x, x => x as string, DataSourceUpdateMode.OnPropertyChanged);
            // The check box and the text box bind to the Value of PasswordBlock's IsPasswordSet
            // and Password1, not to properties of the view model itself.
            ControlBindings.AddBinding(_password.CheckEdit, x => x.EditValue, viewModel.PasswordBlock, x => x.IsPasswordSet.Value);
            ControlBindings.AddBinding(_password.TextEdit, x => x.EditValue, viewModel.PasswordBlock, x => x.Password1.Value);

            // Keys are property names and values are the on-screen captions. Username and the
            // password get no entry.
            viewModel.FieldNames[nameof(viewModel.Title)] = _title.Caption;
            viewModel.FieldNames[nameof(viewModel.ServerId)] = _server.Caption;
            viewModel.FieldNames[nameof(viewModel.Host)] = _host.Caption;
            viewModel.FieldNames[nameof(viewModel.ProgId)] = _progId.Caption;
            // The error manager watches this view with the view model as its data source.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }
    }
}
