using System.Windows;
using System.Windows.Controls;
using DraroDex.Plugins.OSS.Models.Class;

namespace DraroDex.Plugins.OSS.Common.Helper
{
    /// <summary>
    /// Row style of the licence-plate grid: plates the list filter hides (IsVisibled false) get
    /// HiddenRowStyle, checked plates CheckedRowStyle, the rest RowStyle.
    /// </summary>
    public class CustomRowStyleSelector : StyleSelector
    {
        public Style RowStyle { get; set; }

        public Style CheckedRowStyle { get; set; }

        public Style HiddenRowStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is LicensePlateItem plate)
            {
                if (!plate.IsVisibled && HiddenRowStyle != null)
                {
                    return HiddenRowStyle;
                }
                if (plate.IsChecked && CheckedRowStyle != null)
                {
                    return CheckedRowStyle;
                }
            }
            return RowStyle ?? base.SelectStyle(item, container);
        }
    }
}
