using System;

namespace CentralServer
{
    public partial interface AdminSession
    {
        /// <summary>
        /// What the data sources of a data-source profile have received, as the raw bytes the server holds from
        /// <paramref name="position"/> on; the answer's position is where the next call goes on.
        /// </summary>
        DataSourceProfileData GetDataSourceProfileData(int dataSourceProfileId, long position);
    }

    [Serializable]
    public class DataSourceProfileData
    {
        public byte[] Data { get; set; } = new byte[0];

        public long Position { get; set; }
    }
}
