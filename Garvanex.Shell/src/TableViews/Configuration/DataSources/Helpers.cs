using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport;
using Newtonsoft.Json;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources
{
    /// <summary>
    ///     Writes data source profiles and time-series databases to an export file and reads them back.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        ///     The objects as the JSON of a <see cref="ConfigurationExport" />; objects of other kinds are left out.
        /// </summary>
        public static string SerializeConfigurationExport(IEnumerable<ICSObject> objects)
        {
            var export = new ConfigurationExport();
            foreach (var csObject in objects)
            {
                switch (csObject)
                {
                    case DataSourceProfile profile:
                        var profileData = new DataSourceProfileDataObject();
                        profileData.Read(profile);
                        export.Data.Add(profileData);
                        break;
                    case TimeSeriesDatabase database:
                        var databaseData = new TimeSeriesDatabaseDataObject();
                        databaseData.Read(database);
                        export.Data.Add(databaseData);
                        break;
                }
            }

            return JsonConvert.SerializeObject(export, Formatting.Indented);
        }

        /// <summary>
        ///     The objects of an export file, new and without ids; false when the text is no export.
        ///     Entries of unknown kinds are skipped.
        /// </summary>
        public static bool TryDeserializeConfigurationExport(string text, out List<ICSObject> objects)
        {
            objects = null;
            try
            {
                if (!(JsonConvert.DeserializeObject<DataObject>(text) is ConfigurationExport export))
                    return false;
                objects = export.Data.OfType<IServerDataObject>().Select(x => x.GetObject()).ToList();
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }
    }
}
