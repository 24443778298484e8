/*
 * Maps each kind of source object to the migration class that handles it, and builds one on
 * request. The table is keyed by the exact runtime type, and each entry casts the object to that
 * type before passing it to the migration's constructor. Create is the only way in and throws for
 * a type the table doesn't list.
 */
using System;
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    /// <summary>
    /// Creates the migration for a source object by its class.
    /// </summary>
    public static class MigrationFactory
    {
        /// <summary>
        /// Built once per application domain and only read afterwards; a type can appear only once,
        /// since a duplicate key would throw while the class initializes.
        /// </summary>
        private static readonly Dictionary<Type, Func<ICSObject, MigrationBase>> Creators = new Dictionary<Type, Func<ICSObject, MigrationBase>>
        {
            { typeof(TaskResource), x => new TaskMigration((TaskResource)x) },
            { typeof(DefaultGraphic), x => new DefaultGraphicMigration((DefaultGraphic)x) },
            { typeof(Layout), x => new LayoutMigration((Layout)x) },
            { typeof(SoundFile), x => new SoundFileMigration((SoundFile)x) },
            { typeof(VideoFile), x => new VideoFileMigration((VideoFile)x) },
            { typeof(FaceList), x => new FaceListMigration((FaceList)x) },
            { typeof(Firmware), x => new FirmwareMigration((Firmware)x) },
            { typeof(Device), x => new DeviceMigration((Device)x) },
            { typeof(DeviceGroupAssignment), x => new DeviceGroupAssignmentMigration((DeviceGroupAssignment)x) },
            { typeof(DeviceGroup), x => new DeviceGroupMigration((DeviceGroup)x) },
            { typeof(Setting), x => new SettingMigration((Setting)x) },
            { typeof(FontResource), x => new FontMigration((FontResource)x) },
            { typeof(TemplateGroup), x => new TemplateGroupMigration((TemplateGroup)x) },
            { typeof(TemplateCategory), x => new TemplateCategoryMigration((TemplateCategory)x) },
            { typeof(CampaignItem), x => new CampaignItemMigration((CampaignItem)x) },
            { typeof(UserGroup), x => new UserGroupMigration((UserGroup)x) },
            { typeof(Permission), x => new PermissionMigration((Permission)x) },
            { typeof(Holiday), x => new HolidayMigration((Holiday)x) },
            { typeof(HolidayGroup), x => new HolidayGroupMigration((HolidayGroup)x) },
            { typeof(TemplateFont), x => new TemplateFontMigration((TemplateFont)x) },
            { typeof(User), x => new UserMigration((User)x) },
            { typeof(Role), x => new RoleMigration((Role)x) },
            { typeof(TemplateResource), x => new TemplateResourceMigration((TemplateResource)x) },
            { typeof(TemplateVariable), x => new TemplateVariableMigration((TemplateVariable)x) },
            { typeof(Campaign), x => new CampaignMigration((Campaign)x) },
            { typeof(TemplateAssignment), x => new TemplateAssignmentMigration((TemplateAssignment)x) },
            { typeof(TemplateSchedule), x => new TemplateScheduleMigration((TemplateSchedule)x) },
            { typeof(Template), x => new TemplateMigration((Template)x) },
            { typeof(TemplateItem), x => new TemplateItemMigration((TemplateItem)x) },
            { typeof(TemplateAssignmentGroup), x => new TemplateAssignmentGroupMigration((TemplateAssignmentGroup)x) },
            { typeof(BinaryData), x => new BinaryDataMigration((BinaryData)x) },
            { typeof(Playlist), x => new PlaylistMigration((Playlist)x) },
            { typeof(PlaylistItem), x => new PlaylistItemMigration((PlaylistItem)x) },
        };

        public static MigrationBase Create(ICSObject source)
        {
            Func<ICSObject, MigrationBase> create;
            // The lookup uses the exact runtime type, so a subclass of a listed type is not found;
            // a null source fails at GetType before the lookup.
            if (!Creators.TryGetValue(source.GetType(), out create))
            {
                // The exception names the unlisted type, so an export holding an unsupported kind
                // of object stops the run rather than being skipped.
                throw new ArgumentException("No migration for " + source.GetType().Name, nameof(source));
            }

            return create(source);
        }
    }
}
