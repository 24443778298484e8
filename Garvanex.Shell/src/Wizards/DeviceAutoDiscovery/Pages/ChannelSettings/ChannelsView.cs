/*
 * Shows and edits a channel's name and recording configuration for a wizard page, with Apply and
 * Cancel buttons, all wired to a ChannelsViewModel. The view model comes through the second
 * constructor, and the bindings are made in OnLoad, so it must be set before the control loads.
 * Bound editors get the gray tint only while their property reports a change. The Validating
 * handler keeps focus inside the view while the view model has unsaved changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.ChannelSettings
{
    public partial class ChannelsView : Garvanex.Controls.Controls.GarvanexXtraView, Infrastructure.Bindings.IView
    {

        public ChannelsView()
        {
            InitializeComponent();
            // This color appears only when PropertyUpdated turns on UseBackColor, which it does
            // while the property reports IsChanged.
            Color grayBackColor = Color.FromArgb(213, 234, 235);
            _channelName.TextEdit.Properties.Appearance.BackColor = grayBackColor;
            _recordingSettings.GarvanexIconTextEditButton.IconTextEdit.Properties.Appearance.BackColor = grayBackColor;
            this.Validating += new CancelEventHandler(ChannelsView_Validating);
        }

        public ChannelsView(ChannelsViewModel viewModel) : this()
        {
            ViewModel = viewModel;
        }

        public ChannelsViewModel ViewModel { get; private set; }
        /// <summary>
        /// Assignments through the interface are ignored, so the view model can only come from the
        /// constructor.
        /// </summary>
        object IView.ViewModel { get => ViewModel; set { } }

        protected override void OnLoad(EventArgs e)
        {
            // In the designer there is no view model, so binding is skipped, and base.OnLoad is
            // skipped too.
            if (DesignMode)
            {
                return;
            }

            base.OnLoad(e);

            BindViewModel();            
        }

        private void BindViewModel()
        {
            ControlBindings.AddCommandBinding(this._applyButton, ViewModel.ApplyCommand, Infrastructure.Bindings.Commands.BindingOptions.None);
            ControlBindings.AddCommandBinding(this._cancelButton, ViewModel.CancelCommand, Infrastructure.Bindings.Commands.BindingOptions.None);

            ControlBindings.AddBinding(_channelName.TextEdit, x => x.EditValue, ViewModel, x => x.ChannelName);
            ControlBindings.AddBinding(this._recordingSettings.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, this.ViewModel, x => x.RecordingConfigName);
            ControlBindings.AddBinding(this._recordingSettings.GarvanexIconTextEditButton.IconTextEdit, x => x.Image, this.ViewModel, x => x.RecordingConfigImage);
            ControlBindings.AddCommandBinding(_recordingSettings.GarvanexIconTextEditButton.SimpleButton, ViewModel.ChangeRecordingConfigCommand, Infrastructure.Bindings.Commands.BindingOptions.None);

            ControlBindings.AddActionBinding(this._channelName.TextEdit, ViewModel.ChannelNameProperty, x => x.IsChanged, PropertyUpdated);
            ControlBindings.AddActionBinding(this._recordingSettings.GarvanexIconTextEditButton.IconTextEdit, ViewModel.RecordingConfigProperty, x => x.IsChanged, PropertyUpdated);

            // The name can't be edited while IsMultiple is true.
            ControlBindings.AddOneWayBinding(this._channelName, x => x.Enabled, ViewModel, x => x.IsMultiple, (x) => !x);

            // With an empty Items collection the whole view, buttons included, is disabled.
            ControlBindings.AddOneWayBinding(this, x => x.Enabled, ViewModel, x => x.Items, (x) => x.Count > 0);
        }

        private void PropertyUpdated(BaseEdit e, Infrastructure.Bindings.AggregatedProperties.IProperty p)
        {
            e.Properties.Appearance.Options.UseBackColor = p.IsChanged;
            // A property without a value shows the resource placeholder in the empty editor; one
            // with a value shows no placeholder.
            e.Properties.NullText = p.IsValue ? string.Empty : Properties.Resources.ChannelsView_NullText_Empty;
        }

        private void ChannelsView_Validating(object sender, CancelEventArgs e)
        {
            // No warning is shown when there is no view model, when the Cancel button has focus
            // (so Cancel still works), or when nothing is unsaved.
            if ((ViewModel == null) || Infrastructure.Bindings.Helpers.IsCancelButtonFocused(FindForm()) || !ViewModel.HasUnsavedChanges)
            {
                return;
            }

            DialogUtils.ShowWarning(Properties.Resources.EditorView_Validating_Object_is_not_saved, Properties.Resources.EditorView_Validating_You_need_to_complete_the_editing, Properties.Resources.Dialog_Caption_Warning);
            // Cancelling validation stops focus from leaving the view.
            e.Cancel = true;
            this.PostResetFocusedControlValidationCancelled();

            return;
        }
    }
}
