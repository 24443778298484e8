/*
 * Sets up a migration context that covers a broad range of central-server object types: tasks,
 * graphics, layouts, media, devices and groups, settings, fonts, templates, campaigns, users,
 * roles, permissions, holidays, binary data and playlists. The type list and the server entity set
 * go to the base MigrationContext constructor. The context then gets a MigrationManager bound to
 * it, which later reads Context.ObjectTypes to request server objects type by type.
 */
namespace Garvanex.Migration
{
    using System.Collections.Generic;
    using CentralServer;
    using Garvanex.Data;

    /// <summary>
    /// Class configuration migration data.
    /// </summary>
    public class ConfigurationMigrationContext : MigrationContext
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationMigrationContext"/> class.
        /// </summary>
        public ConfigurationMigrationContext(EntitySet serverData) : base(serverData, new List<CSObjectTypes>
        {
            CSObjectTypes.Task,
            CSObjectTypes.DefaultGraphic,
            CSObjectTypes.Layout,
            CSObjectTypes.SoundFile,
            CSObjectTypes.VideoFile,
            CSObjectTypes.FaceList,
            CSObjectTypes.Firmware,
            CSObjectTypes.Device,
            CSObjectTypes.DeviceGroupAssignment,
            CSObjectTypes.DeviceGroup,
            CSObjectTypes.Setting,
            CSObjectTypes.Font,
            CSObjectTypes.TemplateGroup,
            CSObjectTypes.TemplateCategory,
            CSObjectTypes.CampaignItem,
            CSObjectTypes.UserGroup,
            CSObjectTypes.Permission,
            CSObjectTypes.Holiday,
            CSObjectTypes.HolidayGroup,
            CSObjectTypes.TemplateFont,
            CSObjectTypes.User,
            CSObjectTypes.Role,
            CSObjectTypes.TemplateResource,
            CSObjectTypes.TemplateVariable,
            CSObjectTypes.Campaign,
            CSObjectTypes.TemplateAssignment,
            CSObjectTypes.TemplateSchedule,
            CSObjectTypes.Template,
            CSObjectTypes.TemplateItem,
            CSObjectTypes.TemplateAssignmentGroup,
            CSObjectTypes.BinaryData,
            CSObjectTypes.Playlist,
            CSObjectTypes.PlaylistItem
        })
        {
            // This runs after the base constructor, so the context it receives already holds its
            // server data. The manager keeps only this reference and reads all of its state
            // through it.
            MigrationManager = new MigrationManager(this);
        }
        #endregion
    }
}
