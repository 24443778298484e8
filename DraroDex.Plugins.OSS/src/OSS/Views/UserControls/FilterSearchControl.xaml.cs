using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// The preset row of the forensic filter column: the user's saved filter sets (apply, delete,
    /// and a tooltip summing each up) and saving the current filters under a name.
    /// </summary>
    public partial class FilterSearchControl : UserControl
    {
        public FilterSearchControl()
        {
            InitializeComponent();
        }
    }
}
