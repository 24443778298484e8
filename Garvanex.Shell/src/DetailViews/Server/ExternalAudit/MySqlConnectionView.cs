using System;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.ViewModels.DetailViews.Server.ExternalAudit;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    /// <summary>
    /// This class is responsible for capturing the MySQL database connection parameters.
    /// </summary>
    public partial class MySqlConnectionView : Controls.Controls.GarvanexXtraView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlConnectionView"/> class.
        /// </summary>
        public MySqlConnectionView()
        {
            InitializeComponent();
            ViewModelBinding += GenericDatabaseSetupView_ViewModelBinding;
            ViewModelUnbinding += GenericDatabaseSetupView_ViewModelUnbinding;
        }

        /// <summary>
        /// Handles the view model unbinding.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void GenericDatabaseSetupView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Bindings are added again on every bind, so they must be cleared here or a rebound
            // view would hold a second set.
            ControlBindings.Clear();
        }

        /// <summary>
        /// Handles the view model binding.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void GenericDatabaseSetupView_ViewModelBinding(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if the view is bound to any other model type.
            MySqlConnectionViewModel viewModel = (MySqlConnectionViewModel)ViewModel;

            ControlBindings.AddBinding(
                _host.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Host);

            // Port is the only field with converters: the edit value goes to the view unchanged,
            // and typed text goes back through Helpers.ParseInt with -1 as its second argument.
            ControlBindings.AddBinding(
                _port.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Port,
                x => x,
                x => Garvanex.Infrastructure.Bindings.Helpers.ParseInt(x, -1));

            ControlBindings.AddBinding(
                _username.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Username);

            ControlBindings.AddBinding(
                _password.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Password);

            ControlBindings.AddBinding(
                _database.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Database);

            // Input errors from the model are shown beside the bound fields.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });

            // Keys come from property expressions, not string literals, so renaming a model
            // property keeps its caption mapping in step.
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName((MySqlConnectionViewModel x) => x.Host)] = _host.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName((MySqlConnectionViewModel x) => x.Port)] = _port.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName((MySqlConnectionViewModel x) => x.Username)] = _username.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName((MySqlConnectionViewModel x) => x.Database)] = _database.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName((MySqlConnectionViewModel x) => x.Password)] = _password.Caption;
        }
    }
}
