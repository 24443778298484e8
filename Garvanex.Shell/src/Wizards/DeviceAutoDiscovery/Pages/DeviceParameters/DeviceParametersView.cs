/*
 * Edits connection parameters for the device items held by a DeviceParametersViewModel, binding
 * each editor to a view-model property. The constructor builds the port icons, configures the port
 * drop-down button and its digit mask, and sets the highlight colour. BindViewModel wires two-way,
 * one-way, command and action bindings, and UnbindViewModel clears them. Action bindings on each
 * aggregated property toggle a changed-field highlight and a multiple-values placeholder. The port
 * button lists the view model's port options, and picking one writes both port and secure flag
 * back. Validation keeps focus in the view while the view model has unsaved changes, unless the
 * cancel button is focused.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.BaseUserControls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Shapes;
using Garvanex.Controls.UserControls;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using CheckStyles = DevExpress.XtraEditors.Controls.CheckStyles;
using ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment;
using Orientation = Garvanex.Controls.Editors.Orientation;

#endregion

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.DeviceParameters
{
    public partial class DeviceParametersView : GarvanexXtraView
    {
        #region Constructors [Public]

        public DeviceParametersView()
        {
            // Creates components and every control, so it has to run before any line below touches
            // _port, the editors or the container.
            InitializeComponent();

            // Using components as the container disposes the collection with the view. Insertion
            // order fixes the indices: 0 is a blank 16x16 bitmap, 1 and 2 are icons.
            // PortButtonClick uses 0 or 1, and the button face uses 2.
            _portImages = new ImageCollection(components)
            {
                ImageSize = new Size(16, 16)
            };
            _portImages.AddImage(new Bitmap(16, 16));
            _portImages.AddImage(GetBlackImage(ImageType.ImageType158));
            _portImages.AddImage(GetBlackImage(ImageType.ImageType165));

            var button = _port.GarvanexIconTextEditButton.SimpleButton;
            _port.GarvanexIconTextEditButton.ButtonPadding = new Padding(6, 0, 6, 0);
            _port.ButtonText = string.Empty;
            _port.IsButtonVisible = true;
            button.MinimumSize = new Size(30, 30);
            button.ImageOptions.Image = _portImages.Images[2];
            // Starts disabled; the PortOptions action binding in BindViewModel enables it once the
            // view model has at least one option.
            button.Enabled = false;
            button.Click += PortButtonClick;

            Validating += DeviceParametersView_Validating;

            // The RegEx mask accepts only digit strings. An empty value is reverted by
            // TextEdit_EditValueChanged, attached just below.
            _port.GarvanexIconTextEditButton.IconTextEdit.Properties.MaskSettings.MaskExpression = @"\d+";
            _port.GarvanexIconTextEditButton.IconTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;

            _port.GarvanexIconTextEditButton.IconTextEdit.EditValueChanged += TextEdit_EditValueChanged;

            // Every editor gets this colour, but it only shows where PropertyUpdated sets
            // UseBackColor, which happens for changed properties.
            var color = Color.FromArgb(213, 234, 235);

            _deviceName.Edit.Properties.Appearance.BackColor = color;
            _model.GarvanexIconTextEditButton.IconTextEdit.Properties.Appearance.BackColor = color;
            _server.GarvanexIconTextEditButton.IconTextEdit.Properties.Appearance.BackColor = color;
            _host.Edit.Properties.Appearance.BackColor = color;
            _port.GarvanexIconTextEditButton.IconTextEdit.Properties.Appearance.BackColor = color;
            _secureConnection.Edit.Properties.Appearance.BackColor = color;
            _username.Edit.Properties.Appearance.BackColor = color;
            _password.Edit.Properties.Appearance.BackColor = color;
        }

        public DeviceParametersView(DeviceParametersViewModel myViewModel) : this()
        {
            ViewModel = myViewModel;
        }
        
        #endregion

        #region Events

        /// <summary>
        /// Runs for each editor when its aggregated property's IsChanged flag changes. A changed
        /// property shows the highlight colour. When IsValue is false, the empty editor shows the
        /// multiple-values text instead of nothing.
        /// </summary>
        private void PropertyUpdated(DevExpress.XtraEditors.BaseEdit e, Infrastructure.Bindings.AggregatedProperties.IProperty p)
        {
            e.Properties.Appearance.Options.UseBackColor = p.IsChanged;
            e.Properties.NullText = p.IsValue ? string.Empty : Properties.Resources.DeviceParametersView_PropertyUpdated_MultipleValues;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Throws InvalidCastException if ViewModel holds any other type.
        /// </summary>
        private DeviceParametersViewModel MyViewModel => (DeviceParametersViewModel)ViewModel;

        #endregion

        #region Methods

        protected override void BindViewModel()
        {
            ControlBindings.AddCommandBinding(_applyButton, MyViewModel.ApplyCommand);
            ControlBindings.AddCommandBinding(_cancelButton, MyViewModel.CancelCommand);


            ControlBindings.AddBinding(_deviceName.Edit, e => e.EditValue, MyViewModel, m => m.DeviceName, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_model.GarvanexIconTextEditButton.IconTextEdit, e => e.EditValue, MyViewModel, m => m.ModelName, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_model.GarvanexIconTextEditButton.IconTextEdit, e => e.Image, MyViewModel, m => m.ModelImage, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddCommandBinding(_model.GarvanexIconTextEditButton.SimpleButton, MyViewModel.ChangeModelCommand);
            // The model's change button works only while IsMultiple is false.
            ControlBindings.AddOneWayBinding(_model.GarvanexIconTextEditButton, e => e.Enabled, MyViewModel, x => x.IsMultiple, x => !x);
            ControlBindings.AddBinding(_host.Edit, e => e.EditValue, MyViewModel, m => m.Host, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_port.GarvanexIconTextEditButton.IconTextEdit, e => e.EditValue, MyViewModel, m => m.Port, DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddBinding(_secureConnection.Edit, e => e.EditValue, MyViewModel, m => m.Secure, DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddBinding(_username.Edit, e => e.EditValue, MyViewModel, m => m.Username, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_password.Edit, e => e.EditValue, MyViewModel, m => m.Password, DataSourceUpdateMode.OnPropertyChanged);

            // With no items in the list, the whole view is disabled.
            ControlBindings.AddActionBinding<DeviceParametersView, DeviceParametersViewModel, List<Grids.DeviceGridItem>>(this, MyViewModel, m => m.Items,
                (view, model) =>
                {
                    view.Enabled = model.Items.Count > 0;
                });

            ControlBindings.AddOneWayBinding(_host.Edit, e => e.Enabled, MyViewModel, x => x.AreNetworkSettingsEnabled);
            ControlBindings.AddOneWayBinding(_port.GarvanexIconTextEditButton, e => e.Enabled, MyViewModel, x => x.AreNetworkSettingsEnabled);
            ControlBindings.AddOneWayBinding(_secureConnection.Edit, e => e.Enabled, MyViewModel, x => x.AreNetworkSettingsEnabled);
            ControlBindings.AddOneWayBinding(_username.Edit, e => e.Enabled, MyViewModel, x => x.AreNetworkSettingsEnabled);
            ControlBindings.AddOneWayBinding(_password.Edit, e => e.Enabled, MyViewModel, x => x.AreNetworkSettingsEnabled);
            ControlBindings.AddOneWayBinding(_server.GarvanexIconTextEditButton, e => e.Enabled, MyViewModel, x => x.IsServerSelectionEnabled);

            // Re-runs whenever PortOptions changes. It keeps the button visible and enables it
            // only for a non-empty list.
            ControlBindings.AddActionBinding(_port.GarvanexIconTextEditButton, MyViewModel, m => m.PortOptions,
                (edit, model) =>
                {
                    edit.IsButtonVisible = true;
                    edit.SimpleButton.Enabled = model.PortOptions.Count > 0;
                });

            ControlBindings.AddBinding(_server.GarvanexIconTextEditButton.IconTextEdit, e => e.EditValue, MyViewModel, m => m.ServerName, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_server.GarvanexIconTextEditButton.IconTextEdit, e => e.Image, MyViewModel, m => m.ServerImage, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddCommandBinding(_server.GarvanexIconTextEditButton.SimpleButton, MyViewModel.ChangeServerCommand);

            // Each action binding passes the editor and its aggregated property to
            // PropertyUpdated.
            ControlBindings.AddActionBinding(_deviceName.Edit, MyViewModel.DeviceNameProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(_model.GarvanexIconTextEditButton.IconTextEdit, MyViewModel.ModelProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(_server.GarvanexIconTextEditButton.IconTextEdit, MyViewModel.ServerProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(_host.Edit, MyViewModel.HostProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(_port.GarvanexIconTextEditButton.IconTextEdit, MyViewModel.PortProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(_secureConnection.Edit, MyViewModel.SecureProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(_username.Edit, MyViewModel.UsernameProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(_password.Edit, MyViewModel.PasswordProperty, x => x.IsChanged, PropertyUpdated);

            ControlBindings.AddOneWayBinding(_deviceName, x => x.Enabled, MyViewModel, x => x.IsMultiple, x => !x);
            ControlBindings.AddOneWayBinding(_model, x => x.Enabled, MyViewModel, x => x.IsMultiple, x => !x);
            ControlBindings.AddOneWayBinding(_host, x => x.Enabled, MyViewModel, x => x.IsMultiple, x => !x);
            ControlBindings.AddOneWayBinding(_port, x => x.Enabled, MyViewModel, x => x.IsMultiple, x => !x);
            ControlBindings.AddOneWayBinding(_secureConnection, x => x.Enabled, MyViewModel, x => x.IsMultiple, x => !x);
            ControlBindings.AddOneWayBinding(_server, x => x.Enabled, MyViewModel, x => x.IsMultiple, x => !x);
            // Set once at bind time: the server row exists only when the Redundancy feature is
            // listed, and feature changes after binding are not picked up.
            _server.Visible = Globals.Features.Contains(Feature.Redundancy);
            // The error manager takes its errors from the view model, so validation messages
            // appear on the bound editors.
            ControlBindings.Register(new DxPropertyErrorManager(this)
            {
                DataSource = MyViewModel
            });
        }

        /// <summary>
        /// Attached only to the port editor. If it holds "8080" and is cleared to "", the old value
        /// comes back, so the port can never be left empty.
        /// </summary>
        private void TextEdit_EditValueChanged(object sender, EventArgs e)
        {
            var edit = (DevExpress.XtraEditors.BaseEdit)sender;
            if (Equals(edit.EditValue, string.Empty))
            {
                edit.EditValue = edit.OldEditValue;
            }
        }


        private void DeviceParametersView_Validating(object sender, CancelEventArgs e)
        {
            // Skipping validation when unbound or when cancel is focused lets the cancel command
            // run without the unsaved-changes warning.
            if (!IsBound || Garvanex.Infrastructure.Bindings.Helpers.IsCancelButtonFocused(FindForm()))
            {
                return;
            }

            if (MyViewModel.HasUnsavedChanges)
            {
                DialogUtils.ShowWarning(Properties.Resources.EditorView_Validating_Object_is_not_saved,
                    Properties.Resources.EditorView_Validating_You_need_to_complete_the_editing,
                    Properties.Resources.Dialog_Caption_Warning);
                // Cancelling Validating keeps focus inside this view until the changes are applied
                // or cancelled.
                e.Cancel = true;
                this.PostResetFocusedControlValidationCancelled();
            }
        }

        private void PortButtonClick(object sender, EventArgs e)
        {
            // Guards the case where the button is clicked before the binding has disabled it for
            // an empty list.
            if (MyViewModel.PortOptions.Count == 0)
            {
                return;
            }

            var menu = new DXPopupMenu
            {
                MenuViewType = MenuViewType.Menu
            };
            // Each click builds a new menu, and it is disposed on close-up so menus do not pile
            // up.
            menu.CloseUp += (o, args) => { menu.Dispose(); };
            foreach (var portOption in MyViewModel.PortOptions)
            {
                // Secure options show icon 1. Others use the blank image 0 so the port numbers
                // stay aligned.
                var icon = _portImages.Images[portOption.Secure ? 1 : 0];
                // foreach gives each iteration its own portOption, so each item's handler selects
                // its own option.
                var item = new DXMenuItem(portOption.Port.ToString(), (o, args) => SelectPortOption(portOption), icon);
                menu.Items.Add(item);
            }

            var button = _port.GarvanexIconTextEditButton.SimpleButton;
            // The popup opens one pixel below the button. With its 30-pixel minimum height, that
            // is y = 31.
            menu.ShowPopup(button, new Point(0, button.Height + 1));
        }

        private void SelectPortOption(DevicePortOption option)
        {
            // Port and secure flag are set together. An option {443, secure} sets Port 443 and
            // Secure true, and the two-way bindings push both to the editors.
            MyViewModel.Port = option.Port;
            MyViewModel.Secure = option.Secure;
        }

        private static Image GetBlackImage(ImageType imageType)
        {
            var image16 = ImageHelper.GetImage16(imageType);
            // Copies the icon into a new Bitmap. If ImageHelper has none, a blank 16x16 bitmap
            // keeps the image indices intact.
            return image16 != null ? new Bitmap(image16) : new Bitmap(16, 16);
        }

        protected override void UnbindViewModel()
        {
            // Drops every binding made in BindViewModel, including the action bindings and the
            // error manager registration.
            ControlBindings.Clear();
        }
        #endregion
    }
}
