/*
 * Edits a scheduled permission on its details page. Load copies a clone of the server object into
 * the recipient, resource, start, end and auto-delete properties and marks that state as
 * unchanged. The two select commands let the user pick a recipient and then a resource that suits
 * it. Save writes the edited values onto whatever object it is given. Times are converted between
 * server and UI form on the way in and out, and validation rules require both ids and an end that
 * comes after the start.
 */
using System;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.ScheduledPermission
{
	public class ScheduledPermissionDetailViewModel : GarvanexPageViewModel, ITitleProvider, ICSObjectPageViewModel
	{
		private CentralServer.ScheduledPermission _resource;

		public ICommand SelectRecipientCommand { get; }
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int ResourceId { get; set; }
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsNew { get; private set; }
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int RecipientId { get; private set; }
		public ICommand SelectResourceCommand { get; }
		[TrackChanges(TrackChangesDetectionOptions.Deep)]
		public DateTimeProperty StartDateTime { get; }
		[TrackChanges(TrackChangesDetectionOptions.Deep)]
		public DateTimeProperty EndDateTime { get; }

		private bool _autoDelete;
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool AutoDelete
		{
			get => _autoDelete;
			set => SetField2(ref _autoDelete, value);
		}
		[NotifyPropertyChanged(false)]
		public IResource Recipient { get; private set; }
		[NotifyPropertyChanged(false)]
		public IResource Resource { get; private set; }

		public ScheduledPermissionDetailViewModel()
		{
			StartDateTime = new DateTimeProperty();
			EndDateTime = new DateTimeProperty();
			RegisterSubModel(() => StartDateTime);
			RegisterSubModel(() => EndDateTime);
			SelectRecipientCommand = new HardCommand(ExecuteSelectRecipientIdCommand, CanExecuteSelectRecipientIdCommand);
			SelectResourceCommand = new HardCommand(ExecuteSelectResourceIdCommand, CanExecuteSelectResourceIdCommand);

			// Both ids must be non-zero before the page counts as valid.
			AddValidationRule(() => RecipientId, () => this, x => x.RecipientId != 0, x => string.Format(Resources.GenericValidation_FieldCannotBeEmpty_ErrorFormat));
			AddValidationRule(() => ResourceId, () => this, x => ResourceId != 0, x => string.Format(Resources.GenericValidation_FieldCannotBeEmpty_ErrorFormat));
			
			// Equal times fail, since the end must be strictly later than the start. The message
			// falls back to "End time" and "Start time" when the field names have no Time entry.
			EndDateTime.AddValidationRule(
				() => EndDateTime.Time,
				() => this,
				x => EndDateTime.Value > StartDateTime.Value,
				x => string.Format(Resources.FilterPeriodPageViewModel_ToMustBeGreaterThanFromFormat,
					EndDateTime.FieldNames.GetValueOrDefault("Time") ?? "End time",
					StartDateTime.FieldNames.GetValueOrDefault("Time") ?? "Start time"));
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			// Working on a clone means editing never alters the object handed in; Save writes to
			// the object it receives instead.
			_resource = (CentralServer.ScheduledPermission)((ICloneable)resource).Clone();
			
			ResourceId = _resource.ResourceId;
			RecipientId = _resource.RecipientId;
			StartDateTime.Value = ConversionHelpers.FromServerToUiTime(_resource.TimeFrom);
			EndDateTime.Value = ConversionHelpers.FromServerToUiTime(_resource.TimeTo);
			AutoDelete = _resource.AutoDelete;
				
			Recipient = Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Resource>(RecipientId);
			Resource = Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Resource>(ResourceId);
			IsNew = _resource.IsNew();
			// Resetting after all fields are set makes the loaded values the baseline for change
			// tracking, so loading alone does not count as an edit.
			ResetChanges();
			UpdateState();
		}
		public void Save(ICSObject resource, UpdateRequest request)
		{
			var r = (CentralServer.ScheduledPermission)resource;
			r.RecipientId = RecipientId;
			r.ResourceId = ResourceId;

			r.TimeFrom = ConversionHelpers.FromUiToServerTime(StartDateTime.Value);
			r.TimeTo = ConversionHelpers.FromUiToServerTime(EndDateTime.Value);
			r.AutoDelete = AutoDelete;
		}

		/// <summary>
		/// Reads as recipient - resource - from start to end; when the resource name formats to
		/// null, the Resources.None text is used instead.
		/// </summary>
		[NotifyPropertyChanged(false)]
		[TrackChanges(ReadOnRegistration = false)]
		public string Title => $"{RecipientId.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter)} - {(ResourceId.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter) ?? Resources.None)} - from {StartDateTime.Value.FormatWith(Globals.Formatters.GeneralDateTimeFormatter)} to {EndDateTime.Value.FormatWith(Globals.Formatters.GeneralDateTimeFormatter)}";

		private bool CanExecuteSelectRecipientIdCommand(object arg)
		{
			return true;
		}
		private bool CanExecuteSelectResourceIdCommand()
		{
			return true;
		}
		private void ExecuteSelectRecipientIdCommand(object obj)
		{
			// The picker starts from the current recipient id; if the user cancels, nothing
			// changes.
			IResource resource = new CentralServer.Resource(ResourceType.SecurityDescriptor) { Id = RecipientId };
			if (!Views.Common.Utils.SelectUserOrUserGroup(ref resource, false))
				return;
			RecipientId = resource.Id;
			Recipient = resource;
			Update();
		}
		private void ExecuteSelectResourceIdCommand()
		{
			// Only resource types that the recipient's type has verbs towards are offered; with no
			// recipient, the verbs of the default ResourceType decide.
			var types = (Recipient?.Type ?? default(ResourceType)).GetVerbs().Select(x => x.To).ToHashSet();
			IResource resource = new CentralServer.Resource(ResourceType.NoDevice) { Id = ResourceId };
			if (!Views.Common.Utils.SelectAddableResource(ref resource, Resources.Utils_AssignResource_Caption, Resources.Utils_TableCaption_AvailableResources, x => types.Contains(x.Type)))
				return;
			ResourceId = resource.Id;
			Resource = resource;
			Update();
		}
	}
}
