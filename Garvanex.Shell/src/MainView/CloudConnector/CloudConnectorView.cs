/*
 * Hosts the cloud connector pages in the multi-page dialog, sets localised OK and Cancel captions,
 * and attaches a validation-error informer to each view model when it binds.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.NavBar;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    public partial class CloudConnectorView : MultiPageDialogView
    {
        public CloudConnectorView()
        {
            InitializeComponent();

            _okButton.Text    = Resources.SettingsView_OkButtonText;
            _cancelButton.Text = Resources.SettingsView_CancelButtonText;

            // Registering on bind and clearing on unbind means a rebound view model never keeps
            // the previous model's informer.
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // The informer is created at bind time because it needs the current ViewModel as its
            // data source, which the constructor does not yet have.
            ControlBindings.Register(new ValidationErrorUiInformer(this)
            {
                DataSource = ViewModel
            });
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            ControlBindings.Clear();
        }
    }
}
