/*
 * A window holding the face watchlist registration form; its only code lets a single click on the
 * header drag the window.
 */
using System.Windows;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>The form of a face watchlist registration (InformationRegistrationViewModel).</summary>
    public partial class InformationRegistrationControl : Window
    {
        public InformationRegistrationControl()
        {
            InitializeComponent();
        }

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click on the header is ignored.
            if (e.ClickCount == 1)
            {
                DragMove();
            }
        }
    }
}
