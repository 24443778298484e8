using System.ComponentModel;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Ui
{
    public static class ControlExtensions
    {
        /// <summary>
        /// True when the control, or any of its parents, is hosted by the designer.
        /// </summary>
        public static bool IsDesignMode(this Control control)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return true;
            }
            for (var c = control; c != null; c = c.Parent)
            {
                if (c.Site != null && c.Site.DesignMode)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
