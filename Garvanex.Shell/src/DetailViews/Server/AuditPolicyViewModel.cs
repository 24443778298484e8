using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using CentralServer.Audit;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the audit policy: the kinds of events the server writes to its audit
	/// journal and how long it keeps a record. Load reads them from the server, Save writes them
	/// back; when every kind is audited the server keeps no list (null).
	/// </summary>
	[View(typeof(AuditPolicyView))]
	public class AuditPolicyViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private int _retentionDays;

		public AuditPolicyViewModel()
		{
			EventTypes = Enum.GetValues(typeof(EventType)).Cast<EventType>()
				.Where(x => x != EventType.Unknown)
				.Select(x => new AuditedEventTypeViewModel(x))
				.ToList();
			foreach (var item in EventTypes)
				RegisterSubModel(item.EventType.ToString(), item);

			AddValidationRule(() => RetentionDays, () => this, x => ValidationHelpers.IsInRange(x.RetentionDays, 0, 36500),
				x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 0, 36500), ValidationSeverity.Error);
		}

		/// <summary>
		/// One entry for each kind of event, in the order of the enumeration.
		/// </summary>
		public IList<AuditedEventTypeViewModel> EventTypes { get; }

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int RetentionDays
		{
			get => _retentionDays;
			set => SetField(ref _retentionDays, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			var audited = server.AuditedEventTypes;
			foreach (var item in EventTypes)
			{
				item.IsAudited = audited == null || audited.Contains(item.EventType);
				item.ResetChanges();
			}

			RetentionDays = server.AuditRetentionDays;
			ResetChanges();
			this.NotifyProperties(true);
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.AuditedEventTypes = EventTypes.All(x => x.IsAudited)
				? null
				: EventTypes.Where(x => x.IsAudited).Select(x => x.EventType).ToList();
			server.AuditRetentionDays = RetentionDays;
		}
	}

	/// <summary>
	/// One kind of event on the audit policy page and whether it is audited.
	/// </summary>
	public class AuditedEventTypeViewModel : ChangeableViewModel
	{
		private bool _isAudited;

		public AuditedEventTypeViewModel(EventType eventType)
		{
			EventType = eventType;
		}

		public EventType EventType { get; }

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsAudited
		{
			get => _isAudited;
			set => SetField(ref _isAudited, value);
		}
	}
}
