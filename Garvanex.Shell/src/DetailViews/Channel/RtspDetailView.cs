/*
 * Connects the RTSP channel settings editors to an RtspDetailViewModel. The constructor runs the
 * designer setup, styles the two lookup editors and gives each a NotInList handler, then
 * subscribes to ViewModelBinding. When that event fires, the handler casts the view model and
 * registers an error manager. It then fills both lookup lists, adds two-way value bindings plus
 * one-way enabled and visible bindings, and records editor captions in the view model's
 * FieldNames.
 */
namespace Garvanex.Shell.Views.DetailViews.Channel
{
	using System;
	using System.Linq.Expressions;
	using System.Windows.Forms;

	using Garvanex.Controls.Helpers;
	using Garvanex.Infrastructure.Extensions;
	using Garvanex.Infrastructure.Utililities;
	using Garvanex.Views;

	using VMSManagedDevices.Serialization.Data;

	public partial class RtspDetailView : DetailView
	{
		public RtspDetailView()
		{
			// This must run first: it creates every field used below, so touching them earlier
			// would throw a NullReferenceException.
			this.InitializeComponent();

			this._rtspStreamType.LookUpEdit.Properties.DefaultUi();
			this._rtspStreamType.LookUpEdit.Properties.FormatForLookupEntry();
			// The designer sets HandleNotInList on this editor. A value missing from the lookup
			// list gets its display text from the same enum display-name formatter used for the
			// list entries, so it reads like a listed item.
			this._rtspStreamType.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = args.Value.FormatWith(Globals.Formatters.EnumDisplayNameFormatter, null);

			this._audioOutputStramType.LookUpEdit.Properties.DefaultUi();
			this._audioOutputStramType.LookUpEdit.Properties.FormatForLookupEntry();
			// Same NotInList handling as the stream-type editor, applied to the audio output
			// lookup.
			this._audioOutputStramType.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = args.Value.FormatWith(Globals.Formatters.EnumDisplayNameFormatter, null);

			// Binding waits for this event because the handler reads this.ViewModel and casts it;
			// the constructor only subscribes.
			this.ViewModelBinding += this.OnViewModelBinding;
		}

		private void OnViewModelBinding(Object sender, EventArgs e)
		{
			// A direct cast, so an InvalidCastException is thrown if the assigned view model is
			// any other type.
			var viewModel = (RtspDetailViewModel)this.ViewModel;

			// The error manager takes the same view model as its data source as the bindings
			// registered after it.
			this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = this.ViewModel });

			// Port
			this.ControlBindings.AddBinding(
				((Garvanex.Controls.BaseUserControls.DetailedCheckbox)this._port).CheckEdit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.OverridePort);

			// Port enabled state
			this.ControlBindings.AddOneWayBinding<Controls.Controls.GarvanexTextEdit, Boolean, RtspDetailViewModel, Boolean>(
				this._port.TextEdit,
				expr => expr.Enabled,
				viewModel,
				expr => expr.OverridePort);

			// Port value
			this.ControlBindings.AddBinding(
				this._port.TextEdit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.Port);

			// Use RTSPS
			this.ControlBindings.AddBinding(
				this._useRtsps.Edit,
				ctrl => ctrl.EditValue,
				viewModel,
				expr => expr.UseRtsps);

			// Checkbox visibility
			this.ControlBindings.AddOneWayBinding<Controls.UserControls.GarvanexCheckBox, Boolean, RtspDetailViewModel, Boolean>(
				this._useRtsps,
				expr => expr.Visible,
				viewModel,
				expr => expr.HasUseRtsps);

			// RTSP Stream Type
			this._rtspStreamType.LookUpEdit.Properties.DataSource = viewModel.RtspStreamTypes.ToLookupEntryList(x => x, x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter, null));
			// The data source is assigned just above, before this binding, so the bound
			// RtspStreamType can be matched to an entry. A value not in the list falls to the
			// NotInList handler from the constructor.
			this.ControlBindings.AddBinding(
				this._rtspStreamType.LookUpEdit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.RtspStreamType);

			// Enabled state
			this.ControlBindings.AddOneWayBinding<Controls.Controls.GarvanexLookupEdit, Boolean, RtspDetailViewModel, Boolean>(
				this._rtspStreamType.LookUpEdit,
				expr => expr.Enabled,
				viewModel,
				expr => expr.HasRtspStreamTypes);

			// Audio Output Stream Type
			this._audioOutputStramType.LookUpEdit.Properties.DataSource = viewModel.AudioOutputStreamTypes.ToLookupEntryList(x => x, x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter, null));
			// Same order as the stream type: the list from AudioOutputStreamTypes is filled before
			// EditValue is bound to AudioOutputStreamType.
			this.ControlBindings.AddBinding(
				this._audioOutputStramType.LookUpEdit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.AudioOutputStreamType);

			// Dropdown visibility
			this.ControlBindings.AddOneWayBinding<Controls.UserControls.GarvanexLookupEditBox2, Boolean, RtspDetailViewModel, Boolean>(
				this._audioOutputStramType,
				expr => expr.Visible,
				viewModel,
				expr => expr.HasAudioOutputStreamTypes);

			// Use Basic Auth
			this.ControlBindings.AddBinding(
				this._useBasicAuth.Edit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.UseBasicAuth);

			// Use Port For Describe
			this.ControlBindings.AddBinding(
				this._usePortForDescribe.Edit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.UsePortForDescribe);

			// Checkbox visibility
			this.ControlBindings.AddOneWayBinding<Controls.UserControls.GarvanexCheckBox, Boolean, RtspDetailViewModel, Boolean>(
				this._usePortForDescribe,
				expr => expr.Visible,
				viewModel,
				expr => expr.HasUsePortForDescribe);

			// Add Accept Header for Describe
			this.ControlBindings.AddBinding(
				this._addAcceptHeaderForDescribe.Edit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.AddAcceptHeaderForDescribe);

			// Checkbox visibility
			this.ControlBindings.AddOneWayBinding<Controls.UserControls.GarvanexCheckBox, Boolean, RtspDetailViewModel, Boolean>(
				this._addAcceptHeaderForDescribe,
				expr => expr.Visible,
				viewModel,
				expr => expr.HasAddAcceptHeaderForDescribe);

			// Jpeg Dimension Overflow
			this.ControlBindings.AddBinding(
				this._jpegDimensionOverflow.Edit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.JpegDimensionOverflow);

			// Checkbox visibility
			this.ControlBindings.AddOneWayBinding<Controls.UserControls.GarvanexCheckBox, Boolean, RtspDetailViewModel, Boolean>(
				this._jpegDimensionOverflow,
				expr => expr.Visible,
				viewModel,
				expr => expr.HasJpegDimensionOverflow);

			// Process RTP Extension Data
			this.ControlBindings.AddBinding(
				this._processRtpExtensionData.Edit,
				expr => expr.EditValue,
				viewModel,
				expr => expr.ProcessRtpExtensionData);

			// Checkbox visibility
			this.ControlBindings.AddOneWayBinding<Controls.UserControls.GarvanexCheckBox, Boolean, RtspDetailViewModel, Boolean>(
				this._processRtpExtensionData,
				expr => expr.Visible,
				viewModel,
				expr => expr.HasProcessRtpExtensionData);

			// The converter turns the options object into a bool. For example, a null
			// RtspConfigurationOptions gives false, which disables the whole table and every
			// editor in it, whatever their own bindings say.
			this.ControlBindings.AddOneWayBinding<Controls.Layouts.GarvanexTableLayoutPanel, Boolean, RtspDetailViewModel, RtspConfigurationOptions>(
				this._table,
				expr => expr.Enabled,
				viewModel,
				expr => expr.RtspConfigurationOptions,
				x => x != null);

			// The converter inverts the flag. IsDataReceived false shows the warning border; true
			// hides it.
			this.ControlBindings.AddOneWayBinding<Controls.UserControls.GarvanexBorder, Boolean, RtspDetailViewModel, Boolean>(
				this._warning,
				expr => expr.Visible,
				viewModel,
				expr => expr.IsDataReceived,
				x => !x);

			// Keys are view-model property names mapped to the captions users see. Only these five
			// fields get an entry; the other checkboxes are not added.
			viewModel.FieldNames["Port"] = this._port.Caption;
			viewModel.FieldNames["RtspStreamType"] = this._rtspStreamType.Caption;
			viewModel.FieldNames["AudioOutputStreamType"] = this._audioOutputStramType.Caption;
			viewModel.FieldNames["UseBasicAuth"] = this._useBasicAuth.Caption;
			viewModel.FieldNames["UsePortForDescribe"] = this._usePortForDescribe.Caption;
		}
	}
}
