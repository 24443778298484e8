/*
 * Detail page for an LDAP user group. Once a view model is attached, it binds the title editor's
 * text to Title and the editor's button to the group-selection command. It also registers an error
 * manager that shows the view model's validation errors.
 */
using BindingFoundation;
using Garvanex.Views;
using Garvanex.Controls.Helpers;

namespace Garvanex.Shell.Views.DetailViews.UserGroupLdap
{
    /// <summary>
    /// Detail view of a LDAP user group.
    /// </summary>
    public partial class LdapGroupDetailView : DetailView
    {
        public LdapGroupDetailView()
        {
            this.InitializeComponent();

            this.ViewModelBinding += this.OnViewModelBinding;
        }

        #region Events

        private void OnViewModelBinding(object sender, System.EventArgs e)
        {
            // This cast throws if any other view model type is attached.
            var viewModel = (LdapGroupDetailViewModel)ViewModel;
            this.ControlBindings.AddBinding(this._title.GarvanexIconTextEditButton.IconTextEdit, x => x.Text, viewModel, x => x.Title);
            this.ControlBindings.AddCommandBinding(this._title.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectLdapGroupCommand);

            this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = this.ViewModel});
        }

        #endregion
    }
}
