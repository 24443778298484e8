// Stand-in for the central server: what the data sources of each data-source profile received, read
// from the data file as text, since the stand-in reaches no POS terminal or other data source.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CentralServer;
using Newtonsoft.Json.Linq;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        private readonly Dictionary<int, byte[]> _dataSourceProfileData = new Dictionary<int, byte[]>();

        private void LoadDataSourceProfileData(JObject root)
        {
            foreach (var pair in (JObject)root["dataSourceProfileData"] ?? new JObject())
                _dataSourceProfileData[int.Parse(pair.Key)] = Encoding.UTF8.GetBytes((string)pair.Value);
        }

        /// <summary>
        /// The bytes received for the profile after <paramref name="position"/>; a profile no data source
        /// has sent anything for has none.
        /// </summary>
        public DataSourceProfileData GetDataSourceProfileData(int dataSourceProfileId, long position)
        {
            lock (_lock)
            {
                Require<DataSourceProfile>(dataSourceProfileId);
                var data = _dataSourceProfileData.TryGetValue(dataSourceProfileId, out var received) ? received : new byte[0];
                var start = (int)Math.Max(0, Math.Min(position, data.Length));
                return new DataSourceProfileData { Data = data.Skip(start).ToArray(), Position = data.Length };
            }
        }
    }

    public partial class AdminSessionImpl
    {
        public DataSourceProfileData GetDataSourceProfileData(int dataSourceProfileId, long position)
        {
            CheckSession();
            return _store.GetDataSourceProfileData(dataSourceProfileId, position);
        }
    }
}
