/*
 * Shows a WPF dialog with one or two lines of text and reports the answer through DialogResult, so
 * it has to be opened with ShowDialog. The constructor fills the text, picks OK or Yes/No buttons,
 * sets the warning icon, and disables Yes. Yes only becomes usable while the agree checkbox is
 * checked, and the Agree handlers toggle it.
 */
using System.Windows.Media;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for MessageBoxUI2.xaml
    /// </summary>
    public partial class MessageBoxUI2 : System.Windows.Window
    {
        public string Message { get; set; }
        public System.Windows.Forms.MessageBoxButtons MessageType { get; set; }
        public System.Windows.Forms.MessageBoxIcon MessageIcon { get; set; }
        public bool ButtonClicked { get; set; }

        /// <summary>
        /// warning decides whether the icon is shown at all, and isWarning only recolours it; the
        /// second line is set only when message2 has text.
        /// </summary>
        public MessageBoxUI2(string message1, string strTitle, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout, string message2 = null, bool warning = true, bool isWarning = false)
        {
            InitializeComponent();
            txtMessageContentOne.Text = message1;
            if (!string.IsNullOrEmpty(message2))
            {
                TxtMessageContentTwo.Text = message2;
            }
            switch (layoutType)
            {
                case Constants.MessageLayoutType.OKLayout:
                    // Spanning three grid columns lets the lone OK button take the whole row that
                    // Yes and No would share.
                    System.Windows.Controls.Grid.SetColumnSpan(BtnOK, 3);
                    BtnOK.Visibility = System.Windows.Visibility.Visible;
                    BtnYes.Visibility = System.Windows.Visibility.Collapsed;
                    BtnNo.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case Constants.MessageLayoutType.YesNoLayout:
                    BtnYes.Visibility = System.Windows.Visibility.Visible;
                    BtnNo.Visibility = System.Windows.Visibility.Visible;
                    BtnOK.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                default:
                    break;
            }
            InvalidIcon.Visibility = warning ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (isWarning)
            {
                InvalidIcon.Fill = (Brush)new BrushConverter().ConvertFrom("#fad06b");
            }
            // Set message box titile
            Title = DraroDex.Plugins.OSS.Properties.Resources.PluginName;
            HeaderText.Text = DraroDex.Plugins.OSS.Properties.Resources.PluginName;
            // Yes stays disabled for either layout until the agree checkbox raises Agree_Checked.
            BtnYes.IsEnabled = false;
        }

        private void BtnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting DialogResult makes ShowDialog return true, and WPF throws if the window was
            // shown without ShowDialog.
            DialogResult = true;
            this.Close();
        }

        private void BtnYes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void BtnNo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void CloseWindowButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing from the header counts as a refusal, the same as No.
            DialogResult = false;
            this.Close();
        }

        private void WindowHeader_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                this.DragMove();
            }
        }

        private void Agree_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            BtnYes.IsEnabled = true;
        }

        private void Agree_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            BtnYes.IsEnabled = false;
        }
    }
}
