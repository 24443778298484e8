/*
 * Chooses the border brush for a camera item from a selection flag and the workspace type.
 * Selection takes precedence: a true second value gives #6464E6 whatever the workspace. Unselected
 * items in the library, photo gallery and audit workspaces get #373737, and all other cases return
 * the string "Transparent" instead of a brush.
 */
namespace DraroDex.Plugins.OSS.Common.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    public class CameraBorderColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if(values != null)
            {
                // Convert.ToBoolean turns the second value into a boolean; it must be convertible,
                // so a string like "yes" throws rather than counting as false.
                var isSelect = System.Convert.ToBoolean(values[1]);
                if (isSelect)
                {
                    return new BrushConverter().ConvertFrom("#6464E6");
                }
                else if(values[0] is Constants.PluginWorkspaceType)
                {
                    var index = (Constants.PluginWorkspaceType)values[0];
                    switch (index)
                    {
                        case Constants.PluginWorkspaceType.VehicleLibrary:
                        case Constants.PluginWorkspaceType.PeopleLibrary:
                        case Constants.PluginWorkspaceType.PhotoGalleryPanelView:
                        case Constants.PluginWorkspaceType.VehicleAuditTrial:
                        case Constants.PluginWorkspaceType.PeopleAuditTrial:
                            return new BrushConverter().ConvertFrom("#373737");
                    }
                }
            }
            return "Transparent";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
