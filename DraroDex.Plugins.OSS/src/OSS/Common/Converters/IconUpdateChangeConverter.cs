/*
 * Picks the icon for a detection type by casting the first bound value to Constants.SystemType and
 * turning the second into a display name. Most types map straight to one resource bitmap. Aivmd,
 * ObjectType and Sound instead compare the name with localized title strings to choose among
 * several icons. Each result goes through BaseViewModel.BitmapToImageSource, and any unmatched
 * case yields null.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class IconUpdateChangeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With a null array or fewer than two values, nothing is looked up and the method
            // returns null.
            if (values != null && values.Count() > 1)
            {
                // values[0] is unboxed directly, so a null entry throws here instead of falling
                // through to null.
                var systemType = (Constants.SystemType)values[0];
                // ToString is called with no null check, so values[1] must be set for every type,
                // even though only the Aivmd, ObjectType and Sound branches use the name.
                var name = values[1].ToString();
                switch (systemType)
                {
                    case Constants.SystemType.People:
                        return BaseViewModel.BitmapToImageSource(Resources.PeopleIcon);
                    case Constants.SystemType.Vehicle:
                        return BaseViewModel.BitmapToImageSource(Resources.VehicleIcon);
                    case Constants.SystemType.LPR:
                        return BaseViewModel.BitmapToImageSource(Resources.LPRIcon);
                    case Constants.SystemType.Genesis:
                        return BaseViewModel.BitmapToImageSource(Resources.OCRIcon);
                    case Constants.SystemType.Container:
                        return BaseViewModel.BitmapToImageSource(Resources.ContainerIcon);
                    case Constants.SystemType.Anomaly:
                        return BaseViewModel.BitmapToImageSource(Resources.AnomalyIcon);
                    case Constants.SystemType.Custom:
                        return BaseViewModel.BitmapToImageSource(Resources.CustomIcon);
                    case Constants.SystemType.Aivmd:
                        // String equality is used against the resource titles, so the name must
                        // match the current localized title exactly, including case.
                        if (name.Equals(Resources.AIVMDIntruderDetectionTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.IntruderIcon);
                        }
                        else if(name.Equals(Resources.AIVMDLoiteringDetectionTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.LoiteringIcon);
                        }
                        else if(name.Equals(Resources.AIVMDCrossLineDetecitonTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.CrossLineIcon);
                        }
                        else if(name.Equals(Resources.AIVMDDirectionDectectionTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.DirectionIcon);
                        }
                        // A name that matches none of the four titles breaks out of the switch and
                        // returns null, so no icon is shown.
                        break;
                    case Constants.SystemType.ObjectType:
                        // The human and vehicle object types reuse the same People and Vehicle
                        // icons as the plain People and Vehicle system types.
                        if (name.Equals(Resources.AIVMDHumanDetectionTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.PeopleIcon);
                        }
                        else if (name.Equals(Resources.AIVMDVehicleDetectionTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.VehicleIcon);
                        }
                         else if (name.Equals(Resources.AIVMDBicycleDetectionTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.BicycleIcon);
                        }
                        // An object type name that matches none of the titles also falls through
                        // to null.
                        break;
                    case Constants.SystemType.OtherLabel:
                        return BaseViewModel.BitmapToImageSource(Resources.OnSiteLearningIcon);
                    case Constants.SystemType.Sound:
                        if (name.Equals(Resources.SoundGunShotTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.GunShotIcon);
                        }
                        else if (name.Equals(Resources.SoundVehicleHornTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.VehicleHornIcon);
                        }
                        else if (name.Equals(Resources.SoundGlassBreakTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.GlassBreakIcon);
                        }
                        else if (name.Equals(Resources.SoundYellTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.YellIcon);
                        }
                        else if (name.Equals(Resources.SoundAudioDetectionTitle))
                        {
                            return BaseViewModel.BitmapToImageSource(Resources.AudioIcon);
                        }
                        // A sound name outside the five titles also ends at null.
                        break;
                }
            }
            // Also reached for any SystemType value that has no case in the switch.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Conversion works one way only, so a two-way binding that tries to write back gets
            // this exception.
            throw new NotSupportedException();
        }
    }
}
