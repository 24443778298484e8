/*
 * Abstract base of the export JSON model; the JsonSubtypes converter picks the concrete class from
 * the DataTypeGuid property, and unknown values fall back to UnknownExpression.
 */
using JsonSubTypes;
using Newtonsoft.Json;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport;

[JsonConverter(typeof(JsonSubtypes), "DataTypeGuid")]
[JsonSubtypes.KnownSubType(typeof(ConfigurationExport), ConfigurationExport.ConfigurationExportGuid)]
[JsonSubtypes.KnownSubType(typeof(TimeSeriesDatabaseDataObject), "42D3AFF2-E4F5-4EAD-A2C1-2A002B90F248")]
[JsonSubtypes.KnownSubType(typeof(DataSourceProfileDataObject), DataSourceProfileDataObject.DataSourceProfileGuid)]
[JsonSubtypes.FallBackSubType(typeof(UnknownExpression))]
public abstract class DataObject
{
    public abstract string DataTypeGuid { get; }
}
