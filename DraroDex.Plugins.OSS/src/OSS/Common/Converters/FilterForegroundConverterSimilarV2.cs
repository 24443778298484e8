/*
 * Maps one bound boolean to a text brush: true gives black, and anything else gives light grey
 * #e5e5e5, including null, which Convert.ToBoolean reads as false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;


namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class FilterForegroundConverterSimilarV2 : IValueConverter
    {
        public object Convert(object values, Type targetType, object parameter, CultureInfo culture)
        {
            var valueParse = System.Convert.ToBoolean(values);

            if (valueParse)
            {
                return (Brush)new BrushConverter().ConvertFrom("#000000");
            }

            return (Brush)new BrushConverter().ConvertFrom("#e5e5e5");
        }



        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
