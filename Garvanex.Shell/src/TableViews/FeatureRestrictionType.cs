using Garvanex.Shell.Data;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    /// All is the zero value, so the default requires every feature.
    /// </summary>
    public enum FeatureRestrictionType
    {
        /// <summary>
        /// All features must be enabled
        /// </summary>
        All,
        /// <summary>
        /// One of the features must be enabled
        /// </summary>
        Any
    }
}
