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
	/// Page of a file-based replication channel: how many days back recordings are replicated. The
	/// offset is kept in hours in the channel's <see cref="FileBasedReplicationConfiguration"/>,
	/// whose streams the channel's details page edits.
	/// </summary>
	[View(typeof(FileBasedReplicationConfigurationView))]
	public class FileBasedReplicationConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
	{
		/// <summary>
		/// The offset of a channel that has none stored, as in the dialog that creates replications.
		/// </summary>
		private const int DefaultReplicationOffsetDays = 30;

		private int _replicationOffsetDays;

		public FileBasedReplicationConfigurationViewModel()
		{
			AddValidationRule(() => ReplicationOffsetDays, () => this, x => x.ReplicationOffsetDays.IsInRange(1, 365),
				x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 1, 365));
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

		/// <summary>
		/// Sets the offset on the element the map holds, so the streams another page put there stay.
		/// </summary>
		void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
		{
			FileBasedReplicationConfiguration.GetOrCreate(configuration).ReplicationOffset = ReplicationOffsetDays * 24;
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var channel = (DeviceChannel)resource;
			var configuration = ConfigSerializer.Default.GetElement<FileBasedReplicationConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelFileBasedReplication);
			ReplicationOffsetDays = configuration != null ? configuration.ReplicationOffset / 24 : DefaultReplicationOffsetDays;
			// The loaded value becomes the baseline, so it is not tracked as a user change.
			ResetChanges();
			Update();
		}

		/// <summary>
		/// Writes the offset into the element stored in the channel's configuration data, keeping its
		/// streams and the other elements.
		/// </summary>
		public void Save(ICSObject resource, UpdateRequest request)
		{
			var channel = (DeviceChannel)resource;
			var root = string.IsNullOrEmpty(channel.ConfigurationData) ? new JObject() : JObject.Parse(channel.ConfigurationData);
			var configuration = root[DeviceModelFeature.ChannelFileBasedReplication]?.ToObject<FileBasedReplicationConfiguration>()
			                    ?? new FileBasedReplicationConfiguration();
			configuration.ReplicationOffset = ReplicationOffsetDays * 24;
			root[DeviceModelFeature.ChannelFileBasedReplication] = JToken.FromObject(configuration, JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
			channel.ConfigurationData = root.ToString(Formatting.None);
		}
	}
}
