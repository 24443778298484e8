/*
 * Edits a server's connection settings by binding the designer's controls to a
 * ServerConnectionViewModel when one is attached. The binding handler sizes the table to one or
 * two columns, wires the two-way, one-way, action and command bindings, fills the view model's
 * FieldNames with control captions and registers an error manager. UpdateControls recomputes which
 * fields show and what the server column is called, from the HTTPS check box, a global feature
 * flag and the view model's HasNetwork and IsLimited. Unbinding clears the look-up lists that
 * binding filled.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Data;
using Garvanex.Controls.Helpers;
using Garvanex.Shell.Helpers;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
    public partial class ServerConnectionView : GarvanexXtraView
    {
        public ServerConnectionView()
        {
            InitializeComponent();
            // The server and internet columns, whose widths the binding handler sets.
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            // Both look-ups get the same setup once, here, before the binding handler assigns
            // their data sources.
            _encryption.LookUpEdit.Properties.DefaultUi();
            _encryption.LookUpEdit.Properties.FormatForLookupEntry();
            _mDnsDiscovery.LookUpEdit.Properties.DefaultUi();
            _mDnsDiscovery.LookUpEdit.Properties.FormatForLookupEntry();

            // Binding and unbinding can happen more than once, so everything tied to a particular
            // view model lives in these handlers rather than in the constructor.
            ViewModelBinding += ServerConnectionView2_ViewModelBinding;
            ViewModelUnbinding += ServerConnectionView_ViewModelUnbinding;
            _enableHttps.CheckEdit.EditValueChanged += CheckEdit_EditValueChanged;

            // UpdateControls returns at once while ViewModel is null; the HasNetwork action
            // binding calls it again after a view model is bound.
            UpdateControls();
        }

        /// <summary>
        /// Reruns UpdateControls whenever the HTTPS check changes, so the HTTPS port and
        /// certificate fields show or hide as the user clicks, before any view model value is read.
        /// </summary>
        private void CheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Drops the look-up lists built from the previous view model's EncryptionCiphers and
        /// MDnsModes.
        /// </summary>
        private void ServerConnectionView_ViewModelUnbinding(object sender, EventArgs e)
        {
            _encryption.LookUpEdit.Properties.DataSource = null;
            _mDnsDiscovery.LookUpEdit.Properties.DataSource = null;
        }

        private void ServerConnectionView2_ViewModelBinding(object sender, EventArgs e)
        {

            var viewModel = (ServerConnectionViewModel)ViewModel;

            // One column's width is a port box's preferred width plus the certificate box's
            // horizontal margin; say 380 plus 6 gives 386, so with 10 of padding the limit is 396
            // when limited and 782 otherwise. A height of 0 leaves height unlimited.
            var width = _serverHttpPort.GetPreferredSize(Size.Empty).Width + _serverCertificate.Margin.Horizontal;
            using (_table.NoLayout())
            {
                // With column 1 at 0 percent, column 0 takes all the percent space, so the
                // internet column has no width.
                if (viewModel.IsLimited)
                {
                    _table.MaximumSize = new Size(width + _table.Padding.Horizontal, 0);
                    _table.ColumnStyles[1].SizeType = SizeType.Percent;
                    _table.ColumnStyles[1].Width = 0f;
                }
                else
                {
                    _table.MaximumSize = new Size(width * 2 + _table.Padding.Horizontal, 0);
                    _table.ColumnStyles[0].SizeType = SizeType.Percent;
                    _table.ColumnStyles[0].Width = 50f;
                    _table.ColumnStyles[1].SizeType = SizeType.Percent;
                    _table.ColumnStyles[1].Width = 50f;
                }
            }

            ControlBindings.BindNetworkId(_network.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.NetworkId);

            ControlBindings.AddCommandBinding(_network.GarvanexIconTextEditButton.SimpleButton,
                viewModel.ChangeNetworkCommand,
                BindingOptions.ApplyCommandToControl);

            // The network picker shows only when the view model is not limited.
            ControlBindings.AddOneWayBinding(_network, x => x.Visible, viewModel, x => x.IsLimited, isLimited => !isLimited);

            // HasNetwork decides whether the internet column is shown at all, so UpdateControls
            // must run again whenever it changes.
            ControlBindings.AddActionBinding(this, viewModel, x => x.HasNetwork,
                (view, vm) =>
                {
                    UpdateControls();
                });

            // OnPropertyChanged pushes each edit into the view model as it is typed, so validation
            // errors can update before the field loses focus.
            ControlBindings.AddBinding(_serverIp.TextEdit, x => x.EditValue, viewModel, x => x.ServerIp,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_serverVmsPort.TextEdit, x => x.EditValue, viewModel, x => x.ServerVmsPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_serverHttpPort.TextEdit, x => x.EditValue, viewModel, x => x.ServerHttpPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_serverHttpsPort.TextEdit, x => x.EditValue, viewModel, x => x.ServerHttpsPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddBinding(_serverEnableMulticastMode.CheckEdit, x => x.EditValue, viewModel, x => x.EnableMulticastMode,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            // The entry list is assigned before EditValue is bound, so the bound cipher value
            // arrives when the entries already exist.
            _encryption.LookUpEdit.Properties.DataSource = viewModel.EncryptionCiphers
                .ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
            ControlBindings.AddBinding(_encryption.LookUpEdit, x => x.EditValue, viewModel, x => x.EncryptionCipher,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // The cipher choice shows only while HasSystemPolicies is true.
            ControlBindings.AddOneWayBinding(_encryption, x => x.Visible, viewModel, x => x.HasSystemPolicies);

            ControlBindings.AddBinding(_enableHttps.CheckEdit, x => x.EditValue, viewModel, x => x.EnableHttps,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddBinding(_internetIp.TextEdit, x => x.EditValue, viewModel, x => x.InternetIp,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_internetVmsPort.TextEdit, x => x.EditValue, viewModel, x => x.InternetVmsPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_internetHttpPort.TextEdit, x => x.EditValue, viewModel, x => x.InternetHttpPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_internetHttpsPort.TextEdit, x => x.EditValue, viewModel, x => x.InternetHttpsPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.BindResourceId(_serverCertificate.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.DigitalCertificateId);

            ControlBindings.AddCommandBinding(_serverCertificate.GarvanexIconTextEditButton.SimpleButton,
                viewModel.SelectSslCertificateCommand, BindingOptions.ApplyCommandToControl);

            ControlBindings.AddBinding(_snmpPort.TextEdit, x => x.EditValue, viewModel, x => x.SnmpPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_snmpCommunity.TextEdit, x => x.EditValue, viewModel, x => x.SnmpCommunity,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddBinding(_rtspPort.TextEdit, x => x.EditValue, viewModel, x => x.RtspPort,
                dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            // Each entry's key is the mode itself; its text is Bool_Enabled for
            // ConfigMode.Readonly and the enum's display name for any other mode.
            _mDnsDiscovery.LookUpEdit.Properties.DataSource = viewModel.MDnsModes.ToLookupEntryList(x => x, x => x == ConfigMode.Readonly
                ? Resources.Bool_Enabled
                : Globals.Formatters.EnumDisplayNameFormatter.Format(null, x, null));
            ControlBindings.AddBinding(_mDnsDiscovery.LookUpEdit, x => x.EditValue, viewModel, x => x.MDnsMode,
               dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            // The test button gets both the command's enabled state and its validation result.
            ControlBindings.AddCommandBinding(_testConnection, viewModel, x => x.TestConnectionCommand,
                BindingOptions.ApplyValidationResultToControl, BindingOptions.ApplyCommandToControl);

            // Keys match the bound view-model property names as strings, so renaming a property
            // means changing its key here too; the values are the on-screen captions.
            viewModel.FieldNames["ServerHttpsPort"] = _serverHttpsPort.Caption;
            viewModel.FieldNames["ServerHttpPort"] = _serverHttpPort.Caption;
            viewModel.FieldNames["ServerVmsPort"] = _serverVmsPort.Caption;
            viewModel.FieldNames["InternetHttpPort"] = _internetHttpPort.Caption;
            viewModel.FieldNames["InternetHttpsPort"] = _internetHttpsPort.Caption;
            viewModel.FieldNames["InternetVmsPort"] = _internetVmsPort.Caption;
            viewModel.FieldNames["EncryptionCipher"] = _encryption.Caption;
            viewModel.FieldNames["SnmpPort"] = _snmpPort.Caption;
            viewModel.FieldNames["SnmpCommunity"] = _snmpCommunity.Caption;
            viewModel.FieldNames["RtspPort"] = _rtspPort.Caption;
            viewModel.FieldNames["MDnsMode"] = _mDnsDiscovery.Caption;
            viewModel.FieldNames["NetworkId"] = _network.Caption;
            viewModel.FieldNames["DigitalCertificateId"] = _serverCertificate.Caption;

            // Registered last, after all bindings, with the view model as the source of the
            // property errors it shows.
            ControlBindings.Register(new DxPropertyErrorManager(this)
            {
                DataSource = viewModel,
            });
        }

        /// <summary>
        /// Sets visibility and captions inside one NoLayout scope. It runs from the constructor,
        /// from the HTTPS check and from the HasNetwork binding.
        /// </summary>
        private void UpdateControls()
        {
            var viewmodel = (ServerConnectionViewModel)ViewModel;
            if (viewmodel == null)
                return;

            using (_table.NoLayout())
            {
                // Reads the check box itself rather than EnableHttps, so it is already correct
                // inside the check's own change event.
                _serverHttpsPort.Visible = _enableHttps.CheckEdit.Checked;
                _serverCertificate.Visible = _enableHttps.CheckEdit.Checked;

                // Depends only on the global feature set, not on the view model.
                _serverEnableMulticastMode.Visible = Globals.Features.Contains(Feature.MulticastMode);

                // With a network the server column takes the network-specific caption and
                // description, and the internet column appears. The internet HTTPS port still
                // follows the HTTPS check.
                if (viewmodel.HasNetwork)
                {
                    _serverIp.Visible = true;
                    _serverIp.Caption = Resources.ServerConnectionView_HasNetwork_Caption;
                    _serverIp.Description = Resources.ServerConnectionView_HasNetwork_Description;
                    _serverCaption.Caption = Resources.ServerConnectionView_HasNetwork_ColumnCaption;

                    _internetCaption.Visible = true;
                    _internetIp.Visible = true;
                    _internetVmsPort.Visible = true;
                    _internetHttpPort.Visible = true;
                    _internetHttpsPort.Visible = _enableHttps.CheckEdit.Checked;
                    // The internet IP editor is disabled in both branches, so it only displays the
                    // value bound from InternetIp.
                    _internetIp.TextEdit.Enabled = false;

                }
                else
                {
                    // Without a network, a limited view also hides the server IP and its column
                    // heading, and the whole internet column is hidden.
                    _serverIp.Visible = !viewmodel.IsLimited;
                    _serverIp.Caption = Resources.ServerConnectionView_HasNotNetwork_Caption;
                    _serverIp.Description = Resources.ServerConnectionView_HasNotNetwork_Description;
                    _serverCaption.Caption = Resources.ServerConnectionView_HasNotNetwork_ColumnCaption;
                    _serverCaption.Visible = !viewmodel.IsLimited;

                    _internetCaption.Visible = false;
                    _internetIp.Visible = false;
                    _internetVmsPort.Visible = false;
                    _internetHttpPort.Visible = false;
                    _internetHttpsPort.Visible = false;
                    _internetIp.TextEdit.Enabled = false;
                }
            }
        }
    }
}
