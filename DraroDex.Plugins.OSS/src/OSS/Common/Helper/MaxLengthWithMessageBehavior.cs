/*
 * Caps a TextBox's length at the maximum read from TextBoxHelper, for both typed text and pastes.
 * Over-long input is cut to the limit, the caret moves to the end, and a message dialog is shown.
 * After a typed truncation, _suppressInput swallows further typing for 200 milliseconds.
 */
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using Microsoft.Xaml.Behaviors;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Common.Helper;

public class MaxLengthWithMessageBehavior : Behavior<TextBox>
{
    private bool _suppressInput;

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.PreviewTextInput += OnPreviewTextInput;
        CommandManager.AddPreviewExecutedHandler(AssociatedObject, OnPreviewExecuted);
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PreviewTextInput -= OnPreviewTextInput;
        CommandManager.RemovePreviewExecutedHandler(AssociatedObject, OnPreviewExecuted);
        base.OnDetaching();
    }

    private async void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        var textBox = AssociatedObject;
        var maxLength = TextBoxHelper.GetMaxLength(textBox);
        // A limit of zero or less, or an active suppression window, swallows the typed text
        // entirely. The paste path, by contrast, lets text through when the limit is zero or less.
        if (maxLength <= 0 || _suppressInput)
        {
            e.Handled = true;
            return; 
        }
        // Text still being composed by an IME is let through, and empty input is ignored; only
        // committed text is measured.
        if (!string.IsNullOrEmpty(e.TextComposition.CompositionText) || string.IsNullOrEmpty(e.Text))
            return; // chưa commit

        // The length check accounts for any selection the new text would replace.
        var newText = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, e.Text);
        // Example: the text is "abcdef" with limit 6 and "cd" selected (start 2, length 2). Typing
        // "xyz" gives "abxyzef" of length 7, so the box becomes "abxyze" and the typed event is
        // cancelled.
        if (newText.Length > maxLength)
        {
            _suppressInput = true;
            textBox.Text = newText.Substring(0, maxLength);
            textBox.CaretIndex = textBox.Text.Length;
            e.Handled = true;
            
            ShowMessage(maxLength);
            // The flag is cleared only after the delay, so keystrokes in that window are dropped.
            await Task.Delay(200);
            _suppressInput = false;
        }
    }

    private void OnPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        var maxLength = TextBoxHelper.GetMaxLength(AssociatedObject);
        if (maxLength <= 0) 
        {
            return;
        }
        if (e.Command == ApplicationCommands.Paste)
        {
            var textBox = AssociatedObject;
            // A missing clipboard text is treated as empty text.
            var clipboard = Clipboard.GetText() ?? "";
            var newText = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, clipboard);
            if (newText.Length > maxLength)
            {
                // Pastes that fit are left to the normal Paste command. Only over-long ones are
                // truncated here, and the real paste is then blocked.
                textBox.Text = newText.Substring(0, maxLength);
                textBox.CaretIndex = textBox.Text.Length;
                ShowMessage(maxLength);
                e.Handled = true; // chặn paste
            }
        }
    }

    private void ShowMessage(int maxLength)
    {
        var fieldName = TextBoxHelper.GetFieldName(AssociatedObject);
        var title = TextBoxHelper.GetMessageTitle(AssociatedObject);
        var useCommonMessage = TextBoxHelper.GetUseCommonMessage(AssociatedObject);
        // With the common message, the resource text is formatted with the field name and the
        // limit. Otherwise the field name itself is shown as the whole message.
        var message = useCommonMessage
            ? string.Format(Resources.ValidateExceedLengthMessage,fieldName, maxLength)
            : fieldName;
        var dialog = new MessageBoxView(message, title, MessageLayoutType.OKLayout, null, true, null, false);
        Utilities.ShowMessageBoxAsync(dialog);
    }
}
