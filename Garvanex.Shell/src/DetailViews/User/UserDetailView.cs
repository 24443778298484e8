/*
 * Builds eight captioned editors stacked in a single-column table and binds them to a
 * UserDetailViewModel when the control loads. The view model arrives through the ViewModel setter,
 * which must run before OnLoad because the bindings read _viewModel at that point. Password entry
 * depends on two flags: IsSetPasswordEditable enables the "Set password" box, and IsSetPassword
 * enables both password boxes. Validation errors from the view model are shown only beside the
 * login name, the e-mail and the two password boxes.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.User
{
    /// <summary>
    /// Details page of the user dialog: title, login name, full name, e-mail, enabled, and the
    /// password pair, which is editable only while "set password" is checked.
    /// </summary>
    public class UserDetailView : DetailPageView, IView
    {
        private readonly GarvanexTextBox _title;
        private readonly GarvanexTextBox _loginName;
        private readonly GarvanexTextBox _fullName;
        private readonly GarvanexTextBox _email;
        private readonly GarvanexCheckBox _enabled;
        private readonly GarvanexCheckBox _isSetPassword;
        private readonly GarvanexTextBox _password;
        private readonly GarvanexTextBox _password2;
        private UserDetailViewModel _viewModel;

        public UserDetailView()
        {
            Name = "UserDetailView";
            IsHeaderVisible = false;

            _title = new GarvanexTextBox { Name = "_title", Caption = "Title" };
            _loginName = new GarvanexTextBox { Name = "_loginName", Caption = "Login name" };
            _fullName = new GarvanexTextBox { Name = "_fullName", Caption = "Full name" };
            _email = new GarvanexTextBox { Name = "_email", Caption = "E-mail" };
            _enabled = new GarvanexCheckBox { Name = "_enabled", Caption = "Enabled" };
            _isSetPassword = new GarvanexCheckBox { Name = "_isSetPassword", Caption = "Set password" };
            _password = new GarvanexTextBox { Name = "_password", Caption = "Password" };
            _password2 = new GarvanexTextBox { Name = "_password2", Caption = "Confirm password" };
            // Both password boxes mask what is typed, but the Text bindings still pass the plain
            // text to the view model.
            _password.TextEdit.Properties.UseSystemPasswordChar = true;
            _password2.TextEdit.Properties.UseSystemPasswordChar = true;

            var layout = new GarvanexTableLayoutPanel
            {
                Name = "_layout",
                Dock = DockStyle.Top,
                AutoSize = true,
                ColumnCount = 1
            };
            // Each control docks to the top in the order listed, so this array fixes the
            // top-to-bottom order on screen.
            foreach (Control control in new Control[] { _title, _loginName, _fullName, _email, _enabled, _isSetPassword, _password, _password2 })
            {
                control.Dock = DockStyle.Top;
                layout.Controls.Add(control);
            }

            // Panel comes from DetailPageView, and the header is hidden above, so this layout is
            // the page's content.
            Panel.Controls.Add(layout);
        }

        public override object ViewModel
        {
            get => _viewModel;
            // The cast throws InvalidCastException for any other view model type; a null value
            // passes the cast.
            set => _viewModel = (UserDetailViewModel)value;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Bound here because the view model is set after the constructor, in an object
            // initializer.
            ControlBindings.AddBinding(_title.TextEdit, x => x.Text, _viewModel, x => x.Title);
            ControlBindings.AddBinding(_loginName.TextEdit, x => x.Text, _viewModel, x => x.LoginName);
            ControlBindings.AddBinding(_fullName.TextEdit, x => x.Text, _viewModel, x => x.FullName);
            ControlBindings.AddBinding(_email.TextEdit, x => x.Text, _viewModel, x => x.Email);
            ControlBindings.AddBinding(_enabled.CheckEdit, x => x.Checked, _viewModel, x => x.Enabled);
            ControlBindings.AddBinding(_isSetPassword.CheckEdit, x => x.Checked, _viewModel, x => x.IsSetPassword);
            // The view model can lock the check box itself, separately from whether it is checked.
            ControlBindings.AddOneWayBinding(_isSetPassword.CheckEdit, x => x.Enabled, _viewModel, x => x.IsSetPasswordEditable);
            ControlBindings.AddBinding(_password.TextEdit, x => x.Text, _viewModel, x => x.Password);
            ControlBindings.AddBinding(_password2.TextEdit, x => x.Text, _viewModel, x => x.Password2);
            // Unchecking "Set password" only disables the two password boxes; their text is not
            // cleared here and stays in the view model.
            ControlBindings.AddOneWayBinding(_password.TextEdit, x => x.Enabled, _viewModel, x => x.IsSetPassword);
            ControlBindings.AddOneWayBinding(_password2.TextEdit, x => x.Enabled, _viewModel, x => x.IsSetPassword);

            // One error manager serves all four editors below, and it reads the errors from
            // _viewModel.
            var errorManager = new DxPropertyErrorManager(this) { DataSource = _viewModel };
            DxBiningUtils.SetupErrorProvider(_loginName.TextEdit, errorManager);
            DxBiningUtils.SetupErrorProvider(_email.TextEdit, errorManager);
            DxBiningUtils.SetupErrorProvider(_password.TextEdit, errorManager);
            DxBiningUtils.SetupErrorProvider(_password2.TextEdit, errorManager);
        }
    }
}
