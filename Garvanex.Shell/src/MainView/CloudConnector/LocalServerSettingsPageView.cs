/*
 * Binds the local server settings page to its view model. The token memo and status label follow
 * the model one way, the cloud URL box binds both ways, and the three buttons run the register,
 * unregister and view-token commands. The URL box is shown only when the demo-license feature
 * check grants access. Property errors on the page are reported through a registered error
 * manager.
 */
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Data;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    public partial class LocalServerSettingsPageView : GarvanexXtraView
    {
        public LocalServerSettingsPageView()
        {
            InitializeComponent();
            ViewModelType = typeof(LocalServerSettingsPageViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (LocalServerSettingsPageViewModel)ViewModel;
            ControlBindings.AddOneWayBinding(_clientDefaultToken.MemoEdit, x => x.EditValue,
               viewModel, x => x.ClientToken);

            ControlBindings.AddBinding(_cloudUrl.TextEdit, x => x.EditValue, viewModel, x => x.CloudUrl);

            ControlBindings.AddOneWayBinding(_serverStatus, x => x.Text, viewModel, x => x.ServerStatus);

            // Access is checked once per binding, so a change in access takes effect only on the
            // next bind.
            _cloudUrl.Visible = new FeatureRestriction(Feature.DemoLicense).CheckAccess();

            ControlBindings.AddCommandBinding(_registerServer, viewModel,x => x.RegisterServerCommand);
            ControlBindings.AddCommandBinding(_unRegisterServer, viewModel,x => x.UnRegisterServerCommand);
            ControlBindings.AddCommandBinding(_getClientToken, viewModel,x => x.ViewDefaultTokenCommand);


            // The memo and button swap places: while ClientToken is null only the get-token button
            // shows, and once a token exists only the memo shows.
            ControlBindings.AddActionBinding(this, viewModel, x => x.ClientToken, (view, model) =>
            {
                view._clientDefaultToken.Visible = model.ClientToken != null;
                view._getClientToken.Visible = model.ClientToken == null;
            });
                


            ControlBindings.Register(new DxPropertyErrorManager(this)
            {
                DataSource = viewModel
            });

            // Error messages for CloudUrl name the field by the text box's caption.
            viewModel.FieldNames["CloudUrl"] = _cloudUrl.Caption;
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
        }
    }
}
