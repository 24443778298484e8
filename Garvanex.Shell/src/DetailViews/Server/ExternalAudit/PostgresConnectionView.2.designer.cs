namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    using Garvanex.Controls.Controls;
    using Garvanex.Controls.Helpers;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Shell.ViewModels.DetailViews.Server.ExternalAudit;
    using System.Windows.Forms;

    /// <summary>
    /// Interaction logic for PostgresConnectionView 
    /// </summary>
    public partial class PostgresConnectionView : GarvanexXtraView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PostgresConnectionView" />
        /// </summary>
        public PostgresConnectionView()
        {
            this.InitializeComponent();
            this.ViewModelBinding += this.GenericDatabaseSetupView_ViewModelBinding;
            this.ViewModelUnbinding += this.GenericDatabaseSetupView_ViewModelUnbinding;
        }

        /// <summary>
        /// Handles the ViewModelUnbinding event of the GenericDatabaseSetupView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void GenericDatabaseSetupView_ViewModelUnbinding(object sender, System.EventArgs e)
        {
            this.ControlBindings.Clear();
        }

        /// <summary>
        /// Handles the ViewModelBinding event of the GenericDatabaseSetupView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void GenericDatabaseSetupView_ViewModelBinding(object sender, System.EventArgs e)
        {
            PostgresConnectionViewModel viewModel = (PostgresConnectionViewModel)this.ViewModel;

            this.ControlBindings.AddBinding(
                this._host.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Host);

            this.ControlBindings.AddBinding(
                this._port.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Port,
                x => x,
                x => Infrastructure.Bindings.Helpers.ParseInt(x, -1));

            this.ControlBindings.AddBinding(
                this._username.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Username);

            this.ControlBindings.AddBinding(
                this._password.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Password);

            this.ControlBindings.AddBinding(
                this._database.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Database);

            this.ControlBindings.Register(
                 new DxPropertyErrorManager(this)
                 {
                     DataSource = this.ViewModel,
                 });

            viewModel.FieldNames[ReflectionHelpers.GetPropertyName<PostgresConnectionViewModel, string>(x => x.Host)] = this._host.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName<PostgresConnectionViewModel, int?>(x => x.Port)] = this._port.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName<PostgresConnectionViewModel, string>(x => x.Username)] = this._username.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName<PostgresConnectionViewModel, string>(x => x.Database)] = this._database.Caption;
            viewModel.FieldNames[ReflectionHelpers.GetPropertyName<PostgresConnectionViewModel, string>(x => x.Password)] = this._password.Caption;
        }
    }
}
