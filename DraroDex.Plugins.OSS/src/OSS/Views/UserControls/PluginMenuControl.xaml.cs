using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>The settings menu of a result area (PluginMenuViewModel).</summary>
    public partial class PluginMenuControl : UserControl
    {
        public PluginMenuControl()
        {
            InitializeComponent();
        }
    }
}
