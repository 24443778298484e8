using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class SettingMigration : Migration<Setting>
    {
        public SettingMigration(Setting source) : base(source)
        {
        }

        /// <summary>
        /// A setting the server holds under the same name is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return FindOnServer(x => x.Name == Source.Name);
        }
    }
}
