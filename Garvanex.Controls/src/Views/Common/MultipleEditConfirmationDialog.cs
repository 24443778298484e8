/*
 * Builds the confirmation window that lists the fields a multi-object edit will overwrite. It has
 * OK and Cancel, and, only when a dialog id is given, a "Do not ask again" box with a snooze
 * choice. The caller reads the answer from DialogResult, while IsBypass and SnoozeInterval report
 * whether, and for how long, the user asked to remember it under Id. Apply is the other way in: it
 * sets a remembered OK or Cancel and marks IsBypassed, so a result can be taken without the form
 * being shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Views.Common.MultipleEditConfirmation
{
    /// <summary>
    /// Asks before one edit is written to several objects: names the fields that will be overwritten on all of them.
    /// OK applies the edit; the answer can be remembered (under the dialog id) for a while or for ever.
    /// </summary>
    public static class MultipleEditConfirmationDialog
    {
        /// <summary>
        /// The confirmation window for the fields; show it with DialogUtils.ShowDialog, which also gives a remembered
        /// answer without showing it.
        /// </summary>
        public static Form CreateForm(string label, IEnumerable<string> fields, string id)
        {
            return new MultipleEditConfirmationForm(label, fields, id);
        }

        private sealed class MultipleEditConfirmationForm : Form, IDefaultDialogResultProvider
        {
            /// <summary>
            /// Shared by every form; a null span stands for remembering for ever, and the first
            /// entry is the one selected when the form opens.
            /// </summary>
            private static readonly SnoozeInterval[] SnoozeIntervals =
            {
                new SnoozeInterval("For ever", null),
                new SnoozeInterval("For a day", TimeSpan.FromDays(1)),
                new SnoozeInterval("For a week", TimeSpan.FromDays(7))
            };

            /// <summary>
            /// Both stay null when no id was given, which is why IsBypass checks _remember for
            /// null.
            /// </summary>
            private readonly CheckBox _remember;
            private readonly ComboBox _snooze;

            public MultipleEditConfirmationForm(string label, IEnumerable<string> fields, string id)
            {
                Id = id;
                Text = "Edit multiple objects";
                Name = "MultipleEditConfirmationDialog";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MinimizeBox = false;
                MaximizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;

                var layout = new TableLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
                // A null label shows as empty text.
                layout.Controls.Add(new GarvanexLabel { Text = label ?? string.Empty, AutoSize = true, Margin = new Padding(0, 0, 0, 8) });

                // SelectionMode.None makes the list display-only.
                var list = new ListBox { Width = 360, Height = 120, Name = "_fields", SelectionMode = SelectionMode.None };
                // A null field list gives an empty list box rather than throwing.
                list.Items.AddRange((fields ?? Enumerable.Empty<string>()).Cast<object>().ToArray());
                layout.Controls.Add(list);

                // Without an id there is nothing to remember the answer under, so the remember
                // controls are not created.
                if (id != null)
                {
                    _remember = new CheckBox { Text = "Do not ask again", AutoSize = true, Name = "_remember" };
                    _snooze = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false, Name = "_snooze" };
                    _snooze.Items.AddRange(SnoozeIntervals.Cast<object>().ToArray());
                    _snooze.DisplayMember = nameof(SnoozeInterval.Text);
                    _snooze.SelectedIndex = 0;
                    // The snooze choice can only be used while the box is ticked.
                    _remember.CheckedChanged += (s, e) => _snooze.Enabled = _remember.Checked;
                    var rememberPanel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                    rememberPanel.Controls.Add(_remember);
                    rememberPanel.Controls.Add(_snooze);
                    layout.Controls.Add(rememberPanel);
                }

                var ok = new GarvanexSimpleButton { Text = "OK", DialogResult = DialogResult.OK, Name = "_ok" };
                var cancel = new GarvanexSimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Name = "_cancel" };
                var buttons = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                // A RightToLeft flow puts the first added control at the right, so Cancel ends up
                // on the right with OK to its left.
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                layout.Controls.Add(buttons);
                Controls.Add(layout);

                // Enter presses OK and Esc presses Cancel, each closing the form with its button's
                // DialogResult.
                AcceptButton = ok;
                CancelButton = cancel;
                // A zero height sets no height minimum; only the width is held at 400 or more.
                MinimumSize = new Size(400, 0);
            }

            public string Id { get; }

            /// <summary>
            /// True only when the remember box exists and is ticked, so it is always false for a
            /// form made without an id.
            /// </summary>
            public bool IsBypass => _remember != null && _remember.Checked;

            public bool IsBypassed { get; private set; }

            /// <summary>
            /// Null unless IsBypass; otherwise it is the picked entry, which is never null because
            /// the drop-down list starts at index 0.
            /// </summary>
            public SnoozeInterval SnoozeInterval => IsBypass ? (SnoozeInterval)_snooze.SelectedItem : null;

            /// <summary>
            /// Takes a remembered answer: OK or Cancel.
            /// </summary>
            public bool Apply(DialogResult dialogResult)
            {
                // Any result other than OK or Cancel is refused with false and leaves the form
                // untouched.
                if (dialogResult != DialogResult.OK && dialogResult != DialogResult.Cancel)
                    return false;

                DialogResult = dialogResult;
                IsBypassed = true;
                return true;
            }
        }
    }
}
