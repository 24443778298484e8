/*
 * Builds a settings page of four checkboxes, three service-version lookups and an optional pull
 * message limit, and keeps them in sync with an OnvifPageViewModel. The constructor lays out the
 * controls, fills each lookup with Auto, Version1 and Version2 entries, and defers all binding to
 * the ViewModelBinding event. When a view model is attached, OnViewModelBinding registers error
 * reporting, binds each editor's EditValue two-way, adds one-way Enabled bindings that make the
 * limit editors depend on two checkboxes, and records each field's on-screen caption in the model.
 */
namespace Garvanex.Shell.Views.DetailViews.Device;

using System;

using System.ComponentModel;

using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Views;

using VMSManagedDevices.Serialization.Data;

public partial class OnvifPageView : DetailView
{
	public OnvifPageView()
	{
		// Must run first, because it creates the lookup controls that ConfigureLookup works on.
		InitializeComponent();

		ConfigureLookup(_mediaService, new BindingList<ILookupEntry>
		{
			new LookupEntry<MediaServiceMode>(
				MediaServiceMode.Auto,
				Properties.Resources.OnvifPageView_ServiceMode_Auto),
			new LookupEntry<MediaServiceMode>(
				MediaServiceMode.Version1,
				Properties.Resources.OnvifPageView_MediaServiceMode_Version1),
			new LookupEntry<MediaServiceMode>(
				MediaServiceMode.Version2,
				Properties.Resources.OnvifPageView_MediaServiceMode_Version2),
		});

		ConfigureLookup(_imagingService, new BindingList<ILookupEntry>
		{
			new LookupEntry<ImagingServiceMode>(
				ImagingServiceMode.Auto,
				Properties.Resources.OnvifPageView_ServiceMode_Auto),
			new LookupEntry<ImagingServiceMode>(
				ImagingServiceMode.Version1,
				Properties.Resources.OnvifPageView_ServiceMode_Version1),
			new LookupEntry<ImagingServiceMode>(
				ImagingServiceMode.Version2,
				Properties.Resources.OnvifPageView_ServiceMode_Version2),
		});

		ConfigureLookup(_ptzService, new BindingList<ILookupEntry>
		{
			new LookupEntry<PtzServiceMode>(
				PtzServiceMode.Auto,
				Properties.Resources.OnvifPageView_ServiceMode_Auto),
			new LookupEntry<PtzServiceMode>(
				PtzServiceMode.Version1,
				Properties.Resources.OnvifPageView_ServiceMode_Version1),
			new LookupEntry<PtzServiceMode>(
				PtzServiceMode.Version2,
				Properties.Resources.OnvifPageView_ServiceMode_Version2),
		});

		// Binding is deferred because the handler reads ViewModel, which is not set while the
		// constructor runs.
		ViewModelBinding += OnViewModelBinding;
	}

	private static void ConfigureLookup(GarvanexLookupEditBox2 lookup, BindingList<ILookupEntry> dataSource)
	{
		lookup.LookUpEdit.Properties.DefaultUi();
		lookup.LookUpEdit.Properties.FormatForLookupEntry();
		lookup.LookUpEdit.Properties.DataSource = dataSource;
		// With a null EmptyValue, a null model value shows the Auto caption as its empty text, so
		// on screen it looks the same as the Auto entry.
		lookup.LookUpEdit.Properties.EmptyValue = null;
		lookup.LookUpEdit.Properties.EmptyText = Garvanex.Shell.Properties.Resources.OnvifPageView_ServiceMode_Auto;
		// The designer sets HandleNotInList, so a bound value missing from the three entries is
		// shown through the enum display-name formatter rather than left blank.
		lookup.LookUpEdit.Properties.NotInList += (sender, args) =>
		{
			args.DisplayText = args.Value.FormatWith(Globals.Formatters.EnumDisplayNameFormatter, null);
		};
	}

	private void OnViewModelBinding(object sender, EventArgs e)
	{
		// The direct cast throws if a view model of another type is attached.
		var model = (OnvifPageViewModel)ViewModel;

		ControlBindings.Register(new DxPropertyErrorManager(this)
		{
			DataSource = ViewModel,
		});

		ControlBindings.AddBinding(
			_useLegacyAuthentication.CheckEdit,
			x => x.EditValue,
			model,
			x => x.UseLegacyAuthentication);

		ControlBindings.AddBinding(
			_disableCache.CheckEdit,
			x => x.EditValue,
			model,
			x => x.DisableCache);

		ControlBindings.AddBinding(
			_preferMedia1.CheckEdit,
			x => x.EditValue,
			model,
			x => x.PreferVersion1Services);

		ControlBindings.AddBinding(
			_mediaService.LookUpEdit,
			x => x.EditValue,
			model,
			x => x.MediaService);

		ControlBindings.AddBinding(
			_imagingService.LookUpEdit,
			x => x.EditValue,
			model,
			x => x.ImagingService);

		ControlBindings.AddBinding(
			_ptzService.LookUpEdit,
			x => x.EditValue,
			model,
			x => x.PtzService);

		ControlBindings.AddBinding(
			_pullMessageLimitWrapper.CheckEdit,
			x => x.EditValue,
			model,
			x => x.IsPullMessageLimitSpecified);

		ControlBindings.AddBinding(
			_pullMessageLimit,
			x => x.EditValue,
			model,
			x => x.PullMessageLimit);

		// The limit text box is editable only while the wrapper's check is on.
		ControlBindings.AddOneWayBinding(
			_pullMessageLimit,
			x => x.Enabled,
			model,
			x => x.IsPullMessageLimitSpecified);

		ControlBindings.AddBinding(
			_disablePullPointSubscription.CheckEdit,
			x => x.EditValue,
			model,
			x => x.DisablePullPointSubscription);

		// The negation converter disables the whole limit wrapper whenever
		// DisablePullPointSubscription is true, so both the check and the limit are locked.
		ControlBindings.AddOneWayBinding(
			_pullMessageLimitWrapper,
			x => x.Enabled,
			model,
			x => x.DisablePullPointSubscription,
			x => !x);

		// Maps model property names to the captions the user sees for those fields.
		model.FieldNames[nameof(OnvifPageViewModel.MediaService)] = _mediaService.Caption;
		model.FieldNames[nameof(OnvifPageViewModel.ImagingService)] = _imagingService.Caption;
		model.FieldNames[nameof(OnvifPageViewModel.PtzService)] = _ptzService.Caption;
		model.FieldNames[nameof(OnvifPageViewModel.PullMessageLimit)] = _pullMessageLimitWrapper.Caption;
	}
}
