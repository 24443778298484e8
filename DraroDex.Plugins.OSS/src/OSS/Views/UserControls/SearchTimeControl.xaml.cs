/*
 * WPF user control whose constructor only builds the layout declared in its paired XAML.
 */
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    public partial class SearchTimeControl : UserControl
    {
        public SearchTimeControl()
        {
            InitializeComponent();
        }
    }
}
