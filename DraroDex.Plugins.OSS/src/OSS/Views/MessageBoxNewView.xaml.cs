/*
 * Shows one or more text messages in a WPF dialog and records which button closed it. Each
 * constructor loads the XAML, picks the buttons with InitializeLayout, and appends one Label per
 * message to MessageContent through a CreateMessages overload. It then measures the finished
 * content to tighten its margin. Each button handler sets MessageConfirmAction before closing, so
 * callers read that property after the window closes. SetTitle and the button-content setters can
 * be called after construction to replace the title, icon state and button captions that
 * InitializeLayout set.
 */
using DraroDex.Plugins.OSS.Models.Class;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for MessageBoxNewView.xaml
    /// </summary>
    public partial class MessageBoxNewView : System.Windows.Window
    {
        /// <summary>
        /// Hex colour given to every message label. The TextBlock style in the Messages overload
        /// sets its own white foreground, and a style setter outranks the colour the label passes
        /// down by inheritance.
        /// </summary>
        private const string ForegroundColor = "#e5e5e5";
        /// <summary>
        /// Left at its default until a button or the close button is clicked, so it holds that
        /// default if the window closes any other way.
        /// </summary>
        public Constants.MessageConfirmAction MessageConfirmAction { get; set; }
        public MessageBoxNewView(string message, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout)
        {
            InitializeComponent();

            InitializeLayout(layoutType);

            CreateMessages(message);
            UpdateMessageContentMargin();
        }
        public MessageBoxNewView(Messages message, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout)
        {
            InitializeComponent();

            InitializeLayout(layoutType);

            CreateMessages(message);
            UpdateMessageContentMargin();
        }

        /// <summary>
        /// Messages are added in list order, one label each, stacked in MessageContent; an empty
        /// list leaves the content empty.
        /// </summary>
        public MessageBoxNewView(List<string> messages, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout)
        {
            InitializeComponent();
            InitializeLayout(layoutType);
            foreach (var item in messages)
            {
                CreateMessages(item);
            }
            UpdateMessageContentMargin();
        }

        public MessageBoxNewView(List<Messages> messages, Constants.MessageLayoutType layoutType = Constants.MessageLayoutType.OKLayout)
        {
            InitializeComponent();
            InitializeLayout(layoutType);
            foreach (var item in messages)
            {
                CreateMessages(item);
            }
            UpdateMessageContentMargin();
        }

        /// <summary>
        /// Set up the top margin is less if there are fewer lines
        /// </summary>
        private void UpdateMessageContentMargin()
        {
            // Measuring with unbounded space yields the content's natural height, not the height
            // the parent currently allows.
            MessageContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // For example, content that measures 120 high under a MaxHeight of 200 gets the
            // negative margins, while content taller than 200 keeps the XAML margin.
            if (MessageContent.DesiredSize.Height < MessageContentParent.MaxHeight)
            {
                MessageContentParent.Margin = new Thickness(0, -10, 0, -5);
            }
        }

        /// <summary>
        /// Layouts other than OK and YesNo leave the buttons as the XAML declares them.
        /// </summary>
        private void InitializeLayout(Constants.MessageLayoutType layoutType)
        {
            if (layoutType == Constants.MessageLayoutType.OKLayout)
            {
                BtnOK.Visibility = Visibility.Visible;
                BtnYes.Visibility = Visibility.Collapsed;
                BtnNo.Visibility = Visibility.Collapsed;
                InvalidIcon.Visibility = Visibility.Collapsed;
                MessageBoxTitle.Visibility = Visibility.Collapsed;
            }
            else if (layoutType == Constants.MessageLayoutType.YesNoLayout)
            {
                BtnYes.Visibility = Visibility.Visible;
                BtnNo.Visibility = Visibility.Visible;
                BtnOK.Visibility = Visibility.Collapsed;
            }
            // Runs after either branch, and the SetTitle call below makes the title visible with
            // the plugin name and collapses the icon, so every layout ends with that title and no
            // icon until SetTitle is called again.
            StackPannelConfirm.Visibility = Visibility.Collapsed;
            SetTitle(Properties.Resources.PluginName, Visibility.Collapsed);
        }

        /// <summary>
        /// Builds one label from a Messages item: its four padding values become the label margin
        /// in left, top, right, bottom order, and its alignment and weight are mapped onto the
        /// text.
        /// </summary>
        private void CreateMessages(Messages messages)
        {
            BrushConverter bc = new BrushConverter();
            Label messageBoxLabel = new Label()
            {
                Margin = new Thickness(messages.PaddingLeft, messages.PaddingTop, messages.PaddingRight, messages.PaddingBottom),
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                FontSize = messages.FontSize,
                Foreground = (System.Windows.Media.Brush)bc.ConvertFrom(ForegroundColor)
            };
            TextBlock textBlock = new TextBlock()
            {
                Text = messages.Message,
                TextAlignment = System.Windows.TextAlignment.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(20, 0, 20, 0),
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            // New style based on the application's implicit TextBlock style, so app-wide text
            // settings still apply while the foreground is forced to white; the same style is
            // reused for the tooltip text.
            Style style = new Style(typeof(TextBlock));
            style.Setters.Add(new Setter(TextBlock.ForegroundProperty, Brushes.White));
            style.BasedOn = (Style)Application.Current.Resources[typeof(TextBlock)];
            textBlock.Style = style;
            switch (messages.Alignment)
            {
                case Constants.MessageAlignment.Left:
                    messageBoxLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    textBlock.TextAlignment = System.Windows.TextAlignment.Left;
                    break;
                case Constants.MessageAlignment.Right:
                    messageBoxLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    textBlock.TextAlignment = System.Windows.TextAlignment.Right;
                    break;
                // Any other alignment keeps the centred content alignment set above.
                default:
                    break;
            }
            switch (messages.FontWeight)
            {
                case Constants.MessageFontWeight.Thin:
                    textBlock.FontWeight = System.Windows.FontWeights.Thin;
                    break;
                case Constants.MessageFontWeight.Normal:
                    textBlock.FontWeight = System.Windows.FontWeights.Normal;
                    break;
                case Constants.MessageFontWeight.SemiBold:
                    textBlock.FontWeight = System.Windows.FontWeights.SemiBold;
                    break;
                case Constants.MessageFontWeight.Bold:
                    textBlock.FontWeight = System.Windows.FontWeights.Bold;
                    break;
                // Any other weight leaves the text with the weight it inherits.
                default:
                    break;
            }

            // Set UIElements first, so the text is measured with the label's font size
            messageBoxLabel.Content = textBlock;
            // If the message is too long -> Add tooltip and allow its own line breaks
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // The measured width includes the 20-unit padding on each side, so the text itself
            // must exceed 345 units to pass the 365 limit.
            if (textBlock.DesiredSize.Width > 365)
            {
                TextBlock toolTipBlock = new TextBlock()
                {
                    Text = messages.Message
                };
                toolTipBlock.Style = style;
                textBlock.ToolTip = new ToolTip()
                {
                    Content = toolTipBlock
                };
                // Wrapping lets the long message break over several lines in the dialog, while the
                // tooltip still shows the full text.
                textBlock.TextWrapping = TextWrapping.Wrap;
            }

            this.MessageContent.Children.Add(messageBoxLabel);
        }

        /// <summary>
        /// Builds one label for a plain string with fixed settings: no margin, font size 16,
        /// centred text and no style of its own.
        /// </summary>
        private void CreateMessages(string messages)
        {
            BrushConverter bc = new BrushConverter();
            Label messageBoxLabel = new Label()
            {
                Margin = new Thickness(0),
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                FontSize = 16,
                Foreground = (System.Windows.Media.Brush)bc.ConvertFrom(ForegroundColor)
            };

            TextBlock textBlockMessage = new TextBlock()
            {
                Text = messages,
                TextAlignment = System.Windows.TextAlignment.Center,
                Padding = new Thickness(20, 0, 20, 0),
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            // Set UIElements first, so the text is measured with the label's font size
            messageBoxLabel.Content = textBlockMessage;
            // If the message is too long -> Add tooltip
            textBlockMessage.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // Here a long message stays on one line and is cut with an ellipsis where it runs out
            // of room; the tooltip is the raw string, so the full text appears on hover.
            if (textBlockMessage.DesiredSize.Width > 365)
            {
                textBlockMessage.ToolTip = messages;
            }
            this.MessageContent.Children.Add(messageBoxLabel);
        }

        /// <summary>
        /// Always makes the title visible; the icon follows the argument, which defaults to
        /// visible.
        /// </summary>
        public void SetTitle(string title, Visibility visibilityICon = Visibility.Visible)
        {
            InvalidIcon.Visibility = visibilityICon;
            MessageBoxTitle.Visibility = Visibility.Visible;
            MessageBoxTitle.Text = title;
        }

        public void SetOKButtonContent(string content)
        {
            this.BtnOK.Content = content;
        }
        public void SetYesButtonContent(string content)
        {
            this.BtnYes.Content = content;
        }
        public void SetNoButtonContent(string content)
        {
            this.BtnNo.Content = content;
        }
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            MessageConfirmAction = Constants.MessageConfirmAction.OK;
            this.Close();
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            MessageConfirmAction = Constants.MessageConfirmAction.Yes;
            this.Close();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            MessageConfirmAction = Constants.MessageConfirmAction.No;
            this.Close();
        }

        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            // Records that the window's own close button was used, as distinct from the No answer.
            MessageConfirmAction = Constants.MessageConfirmAction.Close;
            this.Close();
        }
        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks are ignored, so only a single press can start dragging the window.
            if (e.ClickCount == 1)
            {
                if (e.GetPosition(sender as IInputElement).Y < 45) // 45 is header height
                {
                    // DragMove only works while the left mouse button is held, which this
                    // MouseLeftButtonDown handler guarantees.
                    this.DragMove();
                }
            }
        }

        private void CheckBoxConfirm_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void CheckBoxConfirm_Unchecked(object sender, RoutedEventArgs e)
        {

        } 
    }
}
