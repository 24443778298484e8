/*
 * Top-level export record: its DataTypeGuid tags the JSON type, and Data holds the exported
 * objects.
 */
using System.Collections.Generic;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport;

public class ConfigurationExport : DataObject
{
    public const string ConfigurationExportGuid = "09CB463C-3EC0-4D52-862B-42C51FE090AC";

    public override string DataTypeGuid
        => ConfigurationExportGuid;

    public List<DataObject> Data { get; set; } = new();
}
