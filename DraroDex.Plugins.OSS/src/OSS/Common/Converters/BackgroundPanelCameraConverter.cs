/*
 * Picks the background brush for a camera panel from the current workspace type and, for other
 * workspaces, a search-mode flag. The library, photo gallery and audit workspaces always get the
 * lighter #373737. Any other workspace gets #373737 only when the second value reads as true, and
 * the darker #292929 otherwise. Inputs that are null, empty or not a workspace type fall back to
 * #292929.
 */
namespace DraroDex.Plugins.OSS.Common.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using DraroDex.Plugins.OSS.ViewModels;

    public class BackgroundPanelCameraConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if(values != null && values.Length > 0)
            {
                if (values[0] is Constants.PluginWorkspaceType)
                {
                    var index = (Constants.PluginWorkspaceType)values[0];
                    switch (index)
                    {
                        case Constants.PluginWorkspaceType.VehicleLibrary:
                        case Constants.PluginWorkspaceType.PeopleLibrary:
                        case Constants.PluginWorkspaceType.PhotoGalleryPanelView:
                        case Constants.PluginWorkspaceType.VehicleAuditTrial:
                        case Constants.PluginWorkspaceType.PeopleAuditTrial:
                            // A new BrushConverter parses each hex string on every call, so the
                            // returned brush is a fresh object each time.
                            return new BrushConverter().ConvertFrom("#373737");
                        default:
                            {
                                // Check whether is search result or not
                                bool isSearchMode;
                                // bool.TryParse ignores case, so "True" and "true" both select
                                // search mode; text that is not a boolean counts as not searching,
                                // giving #292929.
                                if (bool.TryParse(values[1].ToString(), out isSearchMode) && isSearchMode)
                                {
                                    return new BrushConverter().ConvertFrom("#373737");
                                }
                                else
                                {
                                    return new BrushConverter().ConvertFrom("#292929");
                                }
                            }
                    }
                }
            }
            
            return new BrushConverter().ConvertFrom("#292929");
        }

        /// <summary>
        /// Reverse conversion is not supported and throws if a binding attempts it.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
