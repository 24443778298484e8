using System.Globalization;
using System.Resources;

namespace Garvanex.Migration.Properties
{
    /// <summary>
    /// Texts of the configuration import in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Garvanex.Migration.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string Tools_ImportConfgigurationFromXml_Error_Caption => ResourceManager.GetString("Tools_ImportConfgigurationFromXml_Error_Caption", Culture);

        internal static string Tools_ImportConfgigurationFromXml_Error_Text => ResourceManager.GetString("Tools_ImportConfgigurationFromXml_Error_Text", Culture);

        internal static string Tools_ImportConfgigurationFromXml_NoData => ResourceManager.GetString("Tools_ImportConfgigurationFromXml_NoData", Culture);

        internal static string MigrationViewModel_GetMessage_Format => ResourceManager.GetString("MigrationViewModel_GetMessage_Format", Culture);

        internal static string Migration_DependencyNotSelected => ResourceManager.GetString("Migration_DependencyNotSelected", Culture);

        internal static string DeviceMigration_ModelNotFound => ResourceManager.GetString("DeviceMigration_ModelNotFound", Culture);

        internal static string MigrationDialogViewModel_Caption => ResourceManager.GetString("MigrationDialogViewModel_Caption", Culture);

        internal static string MigrationDialogViewModel_Failed => ResourceManager.GetString("MigrationDialogViewModel_Failed", Culture);

        internal static string MigrationView_Selected => ResourceManager.GetString("MigrationView_Selected", Culture);

        internal static string MigrationView_Kind => ResourceManager.GetString("MigrationView_Kind", Culture);

        internal static string MigrationView_Source => ResourceManager.GetString("MigrationView_Source", Culture);

        internal static string MigrationView_Action => ResourceManager.GetString("MigrationView_Action", Culture);

        internal static string MigrationView_Target => ResourceManager.GetString("MigrationView_Target", Culture);

        internal static string MigrationView_Problem => ResourceManager.GetString("MigrationView_Problem", Culture);

        internal static string MigrationDialogViewModel_Problems => ResourceManager.GetString("MigrationDialogViewModel_Problems", Culture);
    }
}
