using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VMSManagedDevices.Serialization;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
	/// <summary>
	/// Page of a replication channel: how many days back recordings are replicated and whether only
	/// alert recordings are. The settings are kept in the channel's configuration under
	/// <see cref="DeviceModelFeature.ChannelReplication"/>, with the offset in hours.
	/// </summary>
	[View(typeof(ReplicationConfigurationView))]
	public class ReplicationConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
	{
		/// <summary>
		/// The offset of a channel that has none stored, as in the dialog that creates replications.
		/// </summary>
		private const int DefaultReplicationOffsetDays = 30;

		private bool _alertRecording;
		private int _replicationOffsetDays;

		public ReplicationConfigurationViewModel()
		{
			AddValidationRule(() => ReplicationOffsetDays, () => this, x => x.ReplicationOffsetDays.IsInRange(1, 365),
				x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 1, 365));
		}

		/// <summary>
		/// Whether only alert recordings are replicated.
		/// </summary>
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool AlertRecording
		{
			get => _alertRecording;
			set => SetField2(ref _alertRecording, value);
		}

		/// <summary>
		/// How many days before the time of replication a recording may start and still be replicated.
		/// </summary>
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int ReplicationOffsetDays
		{
			get => _replicationOffsetDays;
			set => SetField2(ref _replicationOffsetDays, value);
		}

		void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
		{
			configuration[DeviceModelFeature.ChannelReplication] = CreateConfiguration();
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var channel = (DeviceChannel)resource;
			var configuration = ConfigSerializer.Default.GetElement<ReplicationConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelReplication);
			AlertRecording = configuration?.AlertRecording ?? false;
			ReplicationOffsetDays = configuration != null ? configuration.ReplicationOffset / 24 : DefaultReplicationOffsetDays;
			// Loaded values become the baseline, so they are not tracked as user changes.
			ResetChanges();
			Update();
		}

		/// <summary>
		/// Writes the settings into the channel's configuration data beside the other elements.
		/// </summary>
		public void Save(ICSObject resource, UpdateRequest request)
		{
			var channel = (DeviceChannel)resource;
			var root = string.IsNullOrEmpty(channel.ConfigurationData) ? new JObject() : JObject.Parse(channel.ConfigurationData);
			root[DeviceModelFeature.ChannelReplication] = JToken.FromObject(CreateConfiguration());
			channel.ConfigurationData = root.ToString(Formatting.None);
		}

		private ReplicationConfiguration CreateConfiguration()
		{
			return new ReplicationConfiguration
			{
				AlertRecording = AlertRecording,
				ReplicationOffset = ReplicationOffsetDays * 24
			};
		}

		/// <summary>
		/// The replication settings of a channel as stored in its configuration.
		/// </summary>
		[Serializable]
		public class ReplicationConfiguration
		{
			/// <summary>
			/// Whether only alert recordings are replicated.
			/// </summary>
			public bool AlertRecording { get; set; }

			/// <summary>
			/// How many hours before the time of replication a recording may start and still be replicated.
			/// </summary>
			public int ReplicationOffset { get; set; }
		}
	}
}
