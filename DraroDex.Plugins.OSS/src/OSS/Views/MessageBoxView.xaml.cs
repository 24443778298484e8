/*
 * Builds a message window on top of its XAML. Each constructor fills the message text and shows
 * either the OK button or the Yes and No pair, and the longest constructor also sets the header
 * text, the warning icon and its color. The Yes and No handlers set DialogResult before closing,
 * so a caller that opened the window with ShowDialog gets the answer as the return value. Pressing
 * the left button on the header drags the window.
 */
using DraroDex.Plugins.OSS.Properties;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for MessageBox.xaml
    /// </summary>
    public partial class MessageBoxView : System.Windows.Window
    {
        public string Message { get; set; }
        public System.Windows.Forms.MessageBoxButtons MessageType { get; set; }
        public System.Windows.Forms.MessageBoxIcon MessageIcon { get; set; }
        public bool ButtonClicked { get; set; }

        /// <summary>
        /// Runs no layout step, so the message text and button visibility stay as the XAML defines
        /// them.
        /// </summary>
        public MessageBoxView() : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// errDic.Value is a format string whose {0} receives objName. For example, "{0} already
        /// exists" with "A" gives "A already exists". Malformed braces throw a FormatException.
        /// </summary>
        public MessageBoxView(KeyValuePair<string, string> errDic, string objName, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout)
        {
            InitializeComponent();
            txtMessageContentOne.Text = string.Format(errDic.Value, objName);
            switch (layoutType)
            {
                case Constants.MessageLayoutType.OKLayout:
                    // With Yes and No collapsed, spanning all three columns centers OK across the
                    // whole button row.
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
                // Any other layout leaves the button visibility from the XAML unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// message3 replaces the header text only when warning is true. Otherwise the header shows
        /// the plugin name.
        /// </summary>
        public MessageBoxView(string message1, string strTitle, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout
            , string message2 = null, bool warning = true, string message3 = null, bool isWarning = false, bool hasHideTopRow = false)
        {
            InitializeComponent();
            // Set as given, with no null check. Only message2 keeps its XAML text when it is null
            // or empty.
            txtMessageContentOne.Text = message1;
            if (!string.IsNullOrEmpty(message2))
            {
                TxtMessageContentTwo.Text = message2;
            }
            Title = string.IsNullOrWhiteSpace(strTitle) ? DraroDex.Plugins.OSS.Properties.Resources.TitleMessageBoxUI : strTitle;
            switch (layoutType)
            {
                case Constants.MessageLayoutType.OKLayout:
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
            Title = DraroDex.Plugins.OSS.Properties.Resources.PluginName;
            if (warning)
            {
                InvalidIcon.Visibility = System.Windows.Visibility.Visible;
                // For example, warning true with message3 "Check" shows "Check", while a null or
                // empty message3 falls back to the plugin name.
                HeaderText.Text = !string.IsNullOrEmpty(message3) ? message3 : DraroDex.Plugins.OSS.Properties.Resources.PluginName;
            }
            else
            {
                InvalidIcon.Visibility = System.Windows.Visibility.Collapsed;
                HeaderText.Text = DraroDex.Plugins.OSS.Properties.Resources.PluginName;
            }
            // Only the fill color changes. When warning is false, the icon stays collapsed even
            // though it is recolored.
            if (isWarning)
            {
                InvalidIcon.Fill = (Brush)new BrushConverter().ConvertFrom("#fad06b");
            }
            // False leaves the header row as the XAML defines it.
            if (hasHideTopRow)
            {
                HeaderRow.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Keeps this message box above other windows. Only this constructor sets it.
            Topmost = true;
        }

        private void BtnYes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // DialogResult needs the window to have been opened with ShowDialog.
            DialogResult = true;
            this.Close();
        }

        private void BtnNo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // With ShowDialog, the caller receives false.
            DialogResult = false;
            this.Close();
        }


        /// <summary>
        /// Only a single click starts a drag, and unlike MessageBoxNewView, there is no height
        /// limit on where the press can be.
        /// </summary>
        private void WindowHeader_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click raises the event again with ClickCount 2, so the second press does
            // not start another drag.
            if (e.ClickCount == 1)
            {
                DragMove();
            }
        }
    }
}
