/*
 * A modal-style message window built on MessageBoxViewModel, which carries the two message
 * strings, layout, warning flag and watchlist options for binding. The constructor also writes the
 * texts straight into the named text blocks and stretches the OK button for the single-button
 * layout. Each button records a yes/no result and closes the window, and the header can be dragged
 * to move it.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Interaction logic for MessageBoxV2.xaml
    /// </summary>
    public partial class MessageBoxV2 : Window
    {
        private MessageBoxViewModel _ViewModel;
        public MessageBoxV2(string message1, string message2 = null, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout, bool warning = true, bool isWatchlistPermissionMessage = false, Constants.SystemType watchlistType = Constants.SystemType.Face)
        {
            InitializeComponent();
            _ViewModel = new MessageBoxViewModel(message1, message2, layoutType, warning, isWatchlistPermissionMessage, watchlistType);
            DataContext = _ViewModel;

            // The second text block is only filled when a non-empty second message is given, so it
            // keeps its XAML default otherwise.
            txtMessageContentOne.Text = message1;
            if (!string.IsNullOrEmpty(message2))
            {
                TxtMessageContentTwo.Text = message2;
            }
            if (layoutType == Constants.MessageLayoutType.OKLayout)
            {
                // With only OK shown, the button spans all three columns so it fills the row
                // instead of sitting in one cell.
                Grid.SetColumnSpan(BtnOK, 3);
            }

            this.Topmost = true;
        }
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // The result goes to the view model's DialogResult, not the window's, so callers read
            // it from the bound view model.
            _ViewModel.DialogResult = true;
            Close();
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel.DialogResult = true;
            Close();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel.DialogResult = false;
            Close();
        }

        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other buttons, this sets the window's own DialogResult, which WPF permits
            // only on a window opened with ShowDialog.
            this.DialogResult = false;
            Close();
        }

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called on a single click only, so a double-click on the header does not
            // start a move.
            if (e.ClickCount == 1) this.DragMove();
        }
    }
}
