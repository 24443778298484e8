/*
 * Builds a modal message box in code from its arguments, then reports the user's answer and
 * whether it should be remembered. The constructor fills a two-column table: an optional icon in
 * column 0 and, in column 1, one row each for header, text, content, details and the remember
 * option. A button row spanning both columns comes last. Apply and CloseWith let callers answer in
 * the user's place: Apply for a stored answer, CloseWith from another thread or before the form is
 * shown. OnShown then applies a pending answer or plays the icon's sound.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Garvanex.Infrastructure.Properties;
using Garvanex.Views.GarvanexMessageBoxViewModel;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// The application's message box: header, text, optional details and content control,
    /// buttons with optional own captions, and, with a dialog id, a choice to remember the answer.
    /// </summary>
    internal sealed class MessageBoxForm : Form, IDefaultDialogResultProvider
    {
        /// <summary>
        /// Offered in the snooze list in this order; index 0 is preselected, and its null span is
        /// the entry without a time limit.
        /// </summary>
        private static readonly SnoozeInterval[] SnoozeIntervals =
        {
            new SnoozeInterval(Resources.Dialog_Remember_Forever, null),
            new SnoozeInterval(Resources.Dialog_Remember_Day, TimeSpan.FromDays(1)),
            new SnoozeInterval(Resources.Dialog_Remember_Week, TimeSpan.FromDays(7))
        };

        private readonly MessageBoxIcon _icon;
        private readonly MessageBoxMode _mode;
        /// <summary>
        /// The answers this box offers, in button order; Apply accepts only these.
        /// </summary>
        private readonly DialogResult[] _results;
        /// <summary>
        /// Together with _snooze, null when no dialog id was given; members that read them test
        /// _remember first.
        /// </summary>
        private readonly CheckBox _remember;
        private readonly ComboBox _snooze;
        /// <summary>
        /// An answer that arrived through CloseWith before the window handle existed; OnShown
        /// applies it.
        /// </summary>
        private DialogResult? _pendingResult;

        public MessageBoxForm(string caption, string header, string text, string details, bool expandDetails,
            Control content, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
            string dialogId, MessageBoxMode mode, IDictionary<DialogResult, string> customButtonText)
        {
            Id = dialogId;
            _icon = icon;
            _mode = mode;
            _results = GetResults(buttons);

            Text = caption ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            // Shown in the taskbar only when no other form of the application is open, so that a
            // box without a visible owner can still be found.
            ShowInTaskbar = Application.OpenForms.Count == 0;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            var layout = new TableLayoutPanel
            {
                AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ColumnCount = 2, Dock = DockStyle.Fill
            };
            // MessageBoxIcon.None and values without a matching system icon give null, and then
            // column 0 of the first row stays empty.
            var iconImage = GetIcon(icon);
            if (iconImage != null)
                layout.Controls.Add(new PictureBox { Image = iconImage.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);

            // Each optional part takes the next free row only when it is present, so the buttons
            // always sit right below the last part shown.
            var row = 0;
            if (!string.IsNullOrEmpty(header))
                layout.Controls.Add(CreateLabel(header, true), 1, row++);
            if (!string.IsNullOrEmpty(text))
                layout.Controls.Add(CreateLabel(text, false), 1, row++);
            if (content != null)
                layout.Controls.Add(content, 1, row++);

            if (!string.IsNullOrEmpty(details))
            {
                var detailsBox = new TextBox
                {
                    Text = details, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
                    Size = new Size(480, 160), Visible = expandDetails
                };
                var toggle = new LinkLabel { Text = Resources.Dialog_Details, AutoSize = true };
                // The details box starts hidden unless expandDetails is set; the link shows and
                // hides it without closing the box.
                toggle.LinkClicked += (s, e) => detailsBox.Visible = !detailsBox.Visible;
                layout.Controls.Add(toggle, 1, row++);
                layout.Controls.Add(detailsBox, 1, row++);
            }

            // The remember option exists only with a dialog id, since a remembered answer needs an
            // id to be stored under.
            if (Id != null)
            {
                _remember = new CheckBox { Text = Resources.Dialog_Remember, AutoSize = true };
                _snooze = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
                _snooze.Items.AddRange(SnoozeIntervals.Cast<object>().ToArray());
                _snooze.SelectedIndex = 0;
                // The snooze list stays disabled until the box is ticked, because a span means
                // nothing for an answer that is not remembered.
                _remember.CheckedChanged += (s, e) => _snooze.Enabled = _remember.Checked;
                var rememberPanel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                rememberPanel.Controls.Add(_remember);
                rememberPanel.Controls.Add(_snooze);
                layout.Controls.Add(rememberPanel, 1, row++);
            }

            var buttonPanel = new FlowLayoutPanel
            {
                AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft,
                Dock = DockStyle.Fill
            };
            var buttonControls = new List<Button>();
            foreach (var result in _results)
            {
                string custom = null;
                // A null dictionary, or one without this answer, leaves custom null, and the
                // standard caption from GetCaption is used.
                customButtonText?.TryGetValue(result, out custom);
                var button = new Button { Text = custom ?? GetCaption(result), DialogResult = result, AutoSize = true };
                buttonControls.Add(button);
            }

            // The panel flows right to left, so adding in reverse puts the first answer leftmost:
            // YesNoCancel shows Yes, No, Cancel from left to right.
            for (var i = buttonControls.Count - 1; i >= 0; i--)
                buttonPanel.Controls.Add(buttonControls[i]);
            layout.Controls.Add(buttonPanel, 0, row);
            layout.SetColumnSpan(buttonPanel, 2);
            Controls.Add(layout);

            // Button3 maps to index 2 and Button2 to 1; any other value gives 0. The index is
            // clamped to the last button, so Button3 with OKCancel selects Cancel.
            var defaultIndex = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            AcceptButton = buttonControls[Math.Min(defaultIndex, buttonControls.Count - 1)];
            ActiveControl = buttonControls[Math.Min(defaultIndex, buttonControls.Count - 1)];
            // Escape presses the Cancel button, or the only button of a one-button box; YesNo and
            // AbortRetryIgnore have neither, so Escape has no button to press.
            var cancel = buttonControls.FirstOrDefault(x => x.DialogResult == DialogResult.Cancel) ??
                         (buttonControls.Count == 1 ? buttonControls[0] : null);
            if (cancel != null)
                CancelButton = cancel;
        }

        public string Id { get; }

        /// <summary>
        /// True only when the box has a remember option and the user ticked it.
        /// </summary>
        public bool IsBypass => _remember != null && _remember.Checked;

        public bool IsBypassed { get; private set; }

        /// <summary>
        /// Null unless the answer is to be remembered; otherwise the chosen SnoozeInterval object
        /// from the list.
        /// </summary>
        public SnoozeInterval SnoozeInterval => IsBypass ? (SnoozeInterval) _snooze.SelectedItem : null;

        /// <summary>
        /// Gives the box a stored answer instead of asking, and marks it with IsBypassed; an answer
        /// the buttons don't offer is refused with false and changes nothing.
        /// </summary>
        public bool Apply(DialogResult dialogResult)
        {
            if (!_results.Contains(dialogResult))
                return false;

            DialogResult = dialogResult;
            IsBypassed = true;
            return true;
        }

        /// <summary>
        /// Closes the box with the given answer, from any thread, also before it is shown.
        /// </summary>
        public void CloseWith(DialogResult result)
        {
            // Without a handle BeginInvoke cannot be used, so the answer is kept until OnShown; a
            // later call before then overwrites the earlier one.
            if (!IsHandleCreated)
            {
                _pendingResult = result;
                return;
            }

            // BeginInvoke runs the assignment on the form's own thread; setting DialogResult on a
            // modal form closes it.
            BeginInvoke(new MethodInvoker(() => DialogResult = result));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // A pending answer closes the box at once, and no sound is played for it.
            if (_pendingResult.HasValue)
            {
                DialogResult = _pendingResult.Value;
                return;
            }

            // Only MessageBoxMode.Normal plays a sound, and only for the four icons GetSound
            // knows.
            if (_mode == MessageBoxMode.Normal)
                GetSound(_icon)?.Play();
        }

        private static Label CreateLabel(string text, bool bold)
        {
            var label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(3, 3, 3, 9) };
            if (bold)
                label.Font = new Font(label.Font, FontStyle.Bold);
            return label;
        }

        /// <summary>
        /// MessageBoxButtons.OK and any value not listed here give a single OK button.
        /// </summary>
        private static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                default:
                    return new[] { DialogResult.OK };
            }
        }

        /// <summary>
        /// Answers without a resource caption, such as None, show the enum name.
        /// </summary>
        private static string GetCaption(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.OK: return Resources.Dialog_Button_OK;
                case DialogResult.Cancel: return Resources.Dialog_Button_Cancel;
                case DialogResult.Abort: return Resources.Dialog_Button_Abort;
                case DialogResult.Retry: return Resources.Dialog_Button_Retry;
                case DialogResult.Ignore: return Resources.Dialog_Button_Ignore;
                case DialogResult.Yes: return Resources.Dialog_Button_Yes;
                case DialogResult.No: return Resources.Dialog_Button_No;
                default: return result.ToString();
            }
        }

        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        private static SystemSound GetSound(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemSounds.Hand;
                case MessageBoxIcon.Warning: return SystemSounds.Exclamation;
                case MessageBoxIcon.Question: return SystemSounds.Question;
                case MessageBoxIcon.Information: return SystemSounds.Asterisk;
                default: return null;
            }
        }
    }
}
