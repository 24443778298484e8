using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
	/// <summary>
	/// Settings of a channel of the file-based replication model, kept in the channel's configuration
	/// under <see cref="DeviceModelFeature.ChannelFileBasedReplication"/>: how far back recordings are
	/// replicated and which of their streams.
	/// </summary>
	[Serializable]
	public class FileBasedReplicationConfiguration
	{
		/// <summary>
		/// The streams that carry video; a replication needs at least one of them.
		/// </summary>
		private const RecordingStreamTypes VideoStreams = RecordingStreamTypes.MainStream | RecordingStreamTypes.Substream1 |
		                                                  RecordingStreamTypes.Substream2 | RecordingStreamTypes.MainStream3G |
		                                                  RecordingStreamTypes.SubStream3G | RecordingStreamTypes.Edge;

		/// <summary>
		/// How many hours before the time of replication a recording may start and still be replicated.
		/// </summary>
		public int ReplicationOffset { get; set; }

		/// <summary>
		/// The streams replicated; null while none were chosen.
		/// </summary>
		public RecordingStreamTypes? ReplicationStreams { get; set; }

		/// <summary>
		/// The streams chosen, or null while none were.
		/// </summary>
		public RecordingStreamTypes? GetReplicationStreamsOrDefault()
		{
			return ReplicationStreams;
		}

		public void SetReplicationStreams(RecordingStreamTypes streams)
		{
			ReplicationStreams = streams;
		}

		/// <summary>
		/// Whether <paramref name="streams"/> holds at least one video stream.
		/// </summary>
		public static bool HasVideoStream(RecordingStreamTypes streams)
		{
			return (streams & VideoStreams) != RecordingStreamTypes.None;
		}

		/// <summary>
		/// The element the configuration map already holds under the feature key, or a new one put
		/// there, so several pages can fill the same element.
		/// </summary>
		public static FileBasedReplicationConfiguration GetOrCreate(IDictionary<string, object> configuration)
		{
			if (configuration.TryGetValue(DeviceModelFeature.ChannelFileBasedReplication, out var value) &&
			    value is FileBasedReplicationConfiguration existing)
			{
				return existing;
			}

			var created = new FileBasedReplicationConfiguration();
			configuration[DeviceModelFeature.ChannelFileBasedReplication] = created;
			return created;
		}
	}
}
