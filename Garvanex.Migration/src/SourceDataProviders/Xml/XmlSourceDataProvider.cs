/*
 * Turns a parsed configuration into migration entries. The constructor records the configuration's
 * server as the import's source server. Fill adds every device with its model info, then every
 * other object, to the context's migration data. HasResources and the warning methods let callers
 * check the file before filling. All object reading goes through GetObjects, so a null
 * configuration yields no objects and no warnings everywhere.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Migration.Migrations;
using Garvanex.Migration.SourceObjects;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
    /// <summary>
    /// Source data read from an XML configuration file. The source server is known from the start,
    /// so the context can name the import after it before the objects are read.
    /// </summary>
    public class XmlSourceDataProvider : ISourceDataProvider
    {
        private readonly MigrationContext _context;
        private readonly Configuration _configuration;

        public XmlSourceDataProvider(MigrationContext context, Configuration configuration)
        {
            _context = context;
            _configuration = configuration;
            // The null-conditional keeps a missing configuration from throwing; the source server
            // then stays null.
            _context.MigrationData.SourceServer = configuration?.Server;
        }

        /// <summary>
        /// Whether the file holds any object of a kind the context imports.
        /// </summary>
        public bool HasResources()
        {
            // Only devices with a non-null Device take part, since GetObjects drops the others;
            // e.g. a file holding only users gives false when the context imports only devices.
            return GetObjects().Any(x => _context.ObjectTypes.Contains(x.ObjectType));
        }

        public bool HasWarnings()
        {
            return GetWarnings().Any();
        }

        public IEnumerable<SourceWarning> GetWarnings()
        {
            return _configuration?.Warnings ?? Enumerable.Empty<SourceWarning>();
        }

        public void Fill()
        {
            if (_configuration == null)
            {
                return;
            }

            foreach (var sourceDevice in _configuration.Devices.Where(x => x.Device != null))
            {
                // The as-cast gives null when Add returns no DeviceMigration, and then the model
                // info is not kept.
                var migration = _context.MigrationData.Add(sourceDevice.Device) as DeviceMigration;
                if (migration != null)
                {
                    migration.SourceModelInfo = sourceDevice.SourceModelInfo;
                }
            }

            // Devices were already added above with their model info, so they are filtered out
            // here to keep them from being added twice.
            foreach (var csObject in GetObjects().Where(x => !(x is Device)))
            {
                _context.MigrationData.Add(csObject);
            }
        }

        private IEnumerable<ICSObject> GetObjects()
        {
            if (_configuration == null)
            {
                return Enumerable.Empty<ICSObject>();
            }

            // Device entries with a null Device are dropped; the other collections are
            // concatenated as they are, after the devices.
            return _configuration.Devices.Where(x => x.Device != null).Select(x => (ICSObject)x.Device)
                .Concat(_configuration.DeviceGroups)
                .Concat(_configuration.Tasks)
                .Concat(_configuration.DefaultGraphics)
                .Concat(_configuration.SoundFiles)
                .Concat(_configuration.VideoFiles)
                .Concat(_configuration.FaceLists)
                .Concat(_configuration.Firmwares)
                .Concat(_configuration.UserGroups)
                .Concat(_configuration.Users)
                .Concat(_configuration.Permissions)
                .Concat(_configuration.BinaryData);
        }
    }
}
