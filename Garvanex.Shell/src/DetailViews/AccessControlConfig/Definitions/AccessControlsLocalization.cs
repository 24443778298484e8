using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions
{
    /// <summary>
    /// Titles of the actions and statuses access control systems report, in the client's language:
    /// looked up by the system's own id, the title the system gave where the client has none.
    /// </summary>
    public static class AccessControlsLocalization
    {
        public static string GetActionTitle(string internalId, string defaultTitle)
        {
            return Lookup("AccessControlAction_" + internalId, defaultTitle);
        }

        public static string GetStatusTitle(string internalId, string defaultTitle)
        {
            return Lookup("AccessControlStatus_" + internalId, defaultTitle);
        }

        private static string Lookup(string key, string defaultTitle)
        {
            var title = Resources.ResourceManager.GetString(key, Resources.Culture);
            return string.IsNullOrEmpty(title) ? defaultTitle : title;
        }
    }
}
