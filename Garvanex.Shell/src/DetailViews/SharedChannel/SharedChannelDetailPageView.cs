/*
 * Hosts the editor for a shared channel and connects its controls to SharedChannelDetailViewModel.
 * The constructor fills the sharing-type lookup and wires the authentication checkbox. All data
 * bindings are created later, in the ViewModelBinding handler, once a view model exists. The
 * checkbox shows or hides the username and password fields on its own, while the view model
 * controls the visibility of the whole authentication block and supplies the validation errors.
 */
namespace Garvanex.Shell.Views.DetailViews.SharedChannel
{
    using System;
    using System.Linq;
    using CentralServer;
    using Garvanex.Data.Localization;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Extensions;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Infrastructure.Utililities.Controls;
    using Garvanex.Controls.Helpers;
    using Garvanex.Shell.Helpers;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class SharedChannelDetailPageView : DetailPageView
    {
        /// <summary>
        /// Lookup source built from every SharedChannelTypes value except None. The view model
        /// turns a loaded None into Generic, so the bound value always has a matching entry here.
        /// </summary>
        private readonly BindingList<ILookupEntry> _sharedChannelTypeList =
            new BindingList<ILookupEntry>(EnumHelpers.GetEnumValues<SharedChannelTypes>().Where(x => x != SharedChannelTypes.None)
                                                          .ToLookupEntries<SharedChannelTypes>().Cast<ILookupEntry>().ToList());
        public SharedChannelDetailPageView()
        {
            this.InitializeComponent();
            this.ViewModelType = typeof(SharedChannelDetailViewModel);
            this.ViewModelBinding += this.DeviceDetailView_ViewModelBinding;
            _authentication.CheckEdit.CheckStateChanged += this.CheckEdit_CheckStateChanged;
            this._sharingType.LookUpEdit.Properties.DefaultUi();
            this._sharingType.LookUpEdit.Properties.BindLookupEditSource(this._sharedChannelTypeList);
            // Runs the handler once by hand so the credential fields start hidden or shown to
            // match the initial checkbox state, before any check change fires.
            this.CheckEdit_CheckStateChanged(_authentication.CheckEdit, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the username and password fields only while authentication is checked; both
        /// changes are made inside the scope returned by NoLayout on their table.
        /// </summary>
        private void CheckEdit_CheckStateChanged(object sender, EventArgs e)
        {
            using (_authenicationTable.NoLayout())
            {
                _username.Visible = _authentication.CheckEdit.Checked;
                _password.Visible = _authentication.CheckEdit.Checked;
            }
        }

        private void DeviceDetailView_ViewModelBinding(object sender, EventArgs e)
        {
            // This cast holds because the constructor sets ViewModelType to this view model type.
            var self = (SharedChannelDetailViewModel)ViewModel;
            ControlBindings.AddBinding(
                _sharingType.LookUpEdit,
                x => x.EditValue,
                self,
                x => x.SharedChannelType);
            this.ControlBindings.BindResourceId(_channel.GarvanexIconTextEditButton.IconTextEdit, self, x => x.SourceChannelId);
            // The channel text edit is read-only in the designer, so this button's command is how
            // the source channel id changes.
            this.ControlBindings.AddCommandBinding(this._channel.GarvanexIconTextEditButton.SimpleButton, self.SelectChannelCommand);
            this.ControlBindings.AddBinding(
                this._rtmpUrl.TextEdit,
                x => x.EditValue,
                self,
                x => x.Url);
            this.ControlBindings.AddBinding(
                this._useSubstream.CheckEdit,
            x => x.EditValue,
            self,
            x => x.UseSubstream);
            this.ControlBindings.AddBinding(
                this._useAudio.CheckEdit,
            x => x.EditValue,
            self,
            x => x.UseAudio);
            this.ControlBindings.AddBinding(
                this._authentication.CheckEdit,
            x => x.EditValue,
            self,
            x => x.UseAuthentication);
            this.ControlBindings.AddBinding(
                this._username.TextEdit,
            x => x.EditValue,
            self,
            x => x.Username);
            this.ControlBindings.AddBinding(
                this._password.TextEdit,
            x => x.EditValue,
            self,
            x => x.Password);
            this.ControlBindings.AddBinding(
                this._authenicationTable,
                x => x.Visible,
                self,
                x => x.IsAuthenticationApplicable);
            // Captions are stored under the view model's property names so validation errors for
            // these three fields can use the visible labels. This happens before the error manager
            // is registered.
            self.FieldNames[nameof(self.SourceChannelId)] = _channel.Caption;
            self.FieldNames[nameof(self.Url)] = _rtmpUrl.Caption;
            self.FieldNames[nameof(self.Username)] = _username.Caption;
            this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = self });
        }
    }
}
