using Newtonsoft.Json;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport
{
    /// <summary>
    /// An entry of an export file whose kind this client does not know; it keeps only its kind's id.
    /// </summary>
    public class UnknownExpression : DataObject
    {
        [JsonProperty(nameof(DataTypeGuid))]
        private string _dataTypeGuid;

        [JsonIgnore]
        public override string DataTypeGuid => _dataTypeGuid;
    }
}
