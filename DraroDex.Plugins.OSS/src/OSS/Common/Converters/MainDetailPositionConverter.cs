/*
 * Turns a ListViewItem into a negative horizontal offset that lines content up with the left edge
 * of its owning ListView, less 10 more units. An item at X = 120 inside its list yields -130. A
 * null item, an item with no owning ListView, or any exception yields null, and exceptions are
 * logged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class MainDetailPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A value that is not a ListViewItem makes this cast throw, which the catch below
                // logs before returning null.
                var gridviewitem = (ListViewItem)value;
                if (gridviewitem != null)
                {
                    var gridview = (ListView)ItemsControl.ItemsControlFromItemContainer(gridviewitem);
                    if (gridview != null)
                    {
                        // Gets the item's top-left corner in the ListView's coordinates, so
                        // point.X is how far the item sits from the list's left edge.
                        Point point = gridviewitem.TranslatePoint(new Point(0, 0), gridview);
                        return (0 - point.X) - 10;
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLogException(exc.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Nothing is written back to the source.
            return Binding.DoNothing;
        }
    }
}
