using System.Globalization;
using System.Resources;

namespace Garvanex.Infrastructure.Properties
{
    /// <summary>
    /// Texts of the dialogs in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Garvanex.Infrastructure.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string Dialog_Confirmation => ResourceManager.GetString("Dialog_Confirmation", Culture);

        internal static string Dialog_Question => ResourceManager.GetString("Dialog_Question", Culture);

        internal static string Dialog_Information => ResourceManager.GetString("Dialog_Information", Culture);

        internal static string Dialog_Warning => ResourceManager.GetString("Dialog_Warning", Culture);

        internal static string Dialog_Error => ResourceManager.GetString("Dialog_Error", Culture);

        internal static string Dialog_ApplyChanges => ResourceManager.GetString("Dialog_ApplyChanges", Culture);

        internal static string Dialog_Details => ResourceManager.GetString("Dialog_Details", Culture);

        internal static string Dialog_Remember => ResourceManager.GetString("Dialog_Remember", Culture);

        internal static string Dialog_Remember_Forever => ResourceManager.GetString("Dialog_Remember_Forever", Culture);

        internal static string Dialog_Remember_Day => ResourceManager.GetString("Dialog_Remember_Day", Culture);

        internal static string Dialog_Remember_Week => ResourceManager.GetString("Dialog_Remember_Week", Culture);

        internal static string Dialog_Button_OK => ResourceManager.GetString("Dialog_Button_OK", Culture);

        internal static string Dialog_Button_Cancel => ResourceManager.GetString("Dialog_Button_Cancel", Culture);

        internal static string Dialog_Button_Abort => ResourceManager.GetString("Dialog_Button_Abort", Culture);

        internal static string Dialog_Button_Retry => ResourceManager.GetString("Dialog_Button_Retry", Culture);

        internal static string Dialog_Button_Ignore => ResourceManager.GetString("Dialog_Button_Ignore", Culture);

        internal static string Dialog_Button_Yes => ResourceManager.GetString("Dialog_Button_Yes", Culture);

        internal static string Dialog_Button_No => ResourceManager.GetString("Dialog_Button_No", Culture);
    }
}
