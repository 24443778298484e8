using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport
{
    /// <summary>
    /// JSON form of a time-series database; its system id is not carried, an imported database gets a new one.
    /// </summary>
    public class TimeSeriesDatabaseDataObject : ResourceDataObject<TimeSeriesDatabase>
    {
        public const string TimeSeriesDatabaseGuid = "42D3AFF2-E4F5-4EAD-A2C1-2A002B90F248";

        public override string DataTypeGuid
            => TimeSeriesDatabaseGuid;

        public bool IsEnabled { get; set; }

        public override TimeSeriesDatabase GetObject()
        {
            var result = new TimeSeriesDatabase();
            Write(result);
            return result;
        }

        public override void Read(TimeSeriesDatabase resource)
        {
            base.Read(resource);
            IsEnabled = resource.IsEnabled;
        }

        public override void Write(TimeSeriesDatabase resource)
        {
            base.Write(resource);
            resource.IsEnabled = IsEnabled;
        }
    }
}
