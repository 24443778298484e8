/*
 * A window that only loads its XAML content; the photo upload control opens it as a modal
 * guidelines dialog.
 */
using System.Windows;

namespace DraroDex.Plugins.OSS.Views.UserControls
{


    /// <summary>
    /// Suitable example Window
    /// </summary>
    public partial class PeopleSuitableExampleControl : Window
    {





        public PeopleSuitableExampleControl()
        {
            InitializeComponent();

        }

    }

}
