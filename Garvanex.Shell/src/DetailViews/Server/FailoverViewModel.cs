using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the failover: the failover cluster the server belongs to (none: id 0). The
	/// choices are the clusters in the session cache.
	/// </summary>
	[View(typeof(FailoverView))]
	public class FailoverViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private int _failoverClusterId;
		private IList<ILookupEntry> _failoverClusters = new List<ILookupEntry>();

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int FailoverClusterId
		{
			get => _failoverClusterId;
			set => SetField2(ref _failoverClusterId, value);
		}

		/// <summary>
		/// "None" followed by the clusters ordered by title; the value of an entry is the cluster id.
		/// </summary>
		[NotifyPropertyChanged(false)]
		public IList<ILookupEntry> FailoverClusters
		{
			get => _failoverClusters;
			private set => SetField(ref _failoverClusters, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.FailoverCluster });
			var clusters = new List<ILookupEntry> { new LookupEntry<int>(0, Resources.None) };
			clusters.AddRange(Globals.CurrentSession.DataReader.GetCache<FailoverCluster>().Values
				.OrderBy(x => x.Title)
				.Select(x => new LookupEntry<int>(x.Id, x.Title)));
			FailoverClusters = clusters;
			FailoverClusterId = server.FailoverClusterId;
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.FailoverClusterId = FailoverClusterId;
		}
	}
}
