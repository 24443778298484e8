/*
 * Maps a button's name string to the CornerRadius for that button, so each button's rounded
 * corners match where it sits in its dialog or panel. Names not listed, and values that are not
 * strings, give square corners.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class ButtonRadiusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                // CornerRadius takes top-left, top-right, bottom-right, bottom-left, so (0, 0, 5,
                // 5) rounds both bottom corners, as for a single button filling the bottom of a
                // box.
                switch (value.ToString())
                {
                    case "OKButtonMessageBox":
                    case "ExportButton":
                        return new CornerRadius(0, 0, 5, 5);
                    // Radius only on the bottom-left suits the left button of a pair along the
                    // bottom edge; the bottom-right radius cases are for the right button.
                    case "YesButtonMessageBox":
                    case "CancelButtonPreferenceWindow":
                        return new CornerRadius(0, 0, 0, 5);
                    case "ClearButtonLiveEventTab":
                    case "ClearButtonPastEventTab":
                        return new CornerRadius(0, 0, 0, 8); 
                    case "NoButtonMessageBox":
                    case "SaveButtonPreferenceWindow":
                        return new CornerRadius(0, 0, 5, 0);
                    // A uniform radius of 5 rounds all four corners, for buttons that stand alone
                    // rather than sitting at an edge of their container.
                    case "CancelButtonVehicleWatchlist":
                    case "SaveButtonVehicleWatchlist":
                    case "CancelButtonPeopleWatchlist":
                    case "SaveButtonPeopleWatchlist":
                    case "UploadFilePhotoButton":
                    case "SaveButtonLPRWatchlist":
                        return new CornerRadius(5);
                    // This name gets square corners explicitly, the same result as the default
                    // below.
                    case "ClearButtonLPRPopup":
                        return new CornerRadius(0, 0, 0, 0);
                    case "ApplyButtonLPRPopup":
                        return new CornerRadius(0, 0, 5, 0);
                    case "ClearButtonVehiclePopup":
                    case "ClearButtonPeoplePopup":
                    case "ClearButtonPhotoFilter":
                        return new CornerRadius(0, 0, 5, 0);
                    case "YesButtonMessageBoxNew":
                        return new CornerRadius(0, 0, 5, 0);
                    case "NoButtonMessageBoxNew":
                        return new CornerRadius(0, 0, 0, 5);
                    case "ApplyButtonPhotoFilter":
                        return new CornerRadius(0, 0, 8, 0);
                }
            }
            return new CornerRadius(0, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
