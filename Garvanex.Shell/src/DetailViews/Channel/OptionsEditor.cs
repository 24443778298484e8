/*
 * Builds a modal form at run time from the options metadata and writes the edited values back only
 * when the user confirms. Each property row pairs a label with either a drop-down of its listed
 * values or a text box. The editors are kept in a list together with the dictionary and property
 * each belongs to. The OK handler validates every editor with TryParse and keeps the form open on
 * the first failure; once the form closes with OK, the same parse runs again to produce the stored
 * values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Shell.Data.VideoAnalytics;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Edits a detector's option groups in a dialog: one row per property, a list when the
    /// property names its values, otherwise a text box checked against the property's type and
    /// Min/Max. OK writes the values back into the dictionaries; Cancel leaves them untouched.
    /// </summary>
    internal class OptionsEditor
    {
        /// <summary>
        /// Returns true only after OK; any other dialog result returns false before any dictionary
        /// is touched. Stored values are a long for Int, a double for Double, the selected item for
        /// a listed property, and the trimmed text otherwise.
        /// </summary>
        public bool EditOptions(Options[] optionsList, Dictionary<string, Dictionary<string, object>> values)
        {
            var editors = new List<(Dictionary<string, object> Target, Property Property, Control Editor)>();
            using (var form = new Form { Text = "Options", StartPosition = FormStartPosition.CenterParent, Width = 480, Height = 480, MinimizeBox = false, MaximizeBox = false })
            {
                var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55));
                foreach (var options in optionsList)
                {
                    // Every group's Name must be a key of values, or the indexer throws
                    // KeyNotFoundException before the form is shown.
                    var target = values[options.Name];
                    table.Controls.Add(new Label { Text = options.Title ?? options.Name, AutoSize = true, Font = new System.Drawing.Font(form.Font, System.Drawing.FontStyle.Bold) });
                    // The group heading is the last control added, and spanning both columns gives
                    // it a row of its own.
                    table.SetColumnSpan(table.Controls[table.Controls.Count - 1], 2);
                    foreach (var property in options.Items ?? Array.Empty<Property>())
                    {
                        var value = target.TryGetValue(property.Name, out var current) ? current : property.Default;
                        Control editor;
                        if (property.Values != null && property.Values.Length > 0)
                        {
                            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
                            combo.Items.AddRange(property.Values);
                            // Values are matched by their invariant string forms, so a stored int
                            // 5 selects a listed "5". With no match, FindIndex returns -1, nothing
                            // is selected, and TryParse later rejects the row.
                            combo.SelectedIndex = Array.FindIndex(property.Values, x => Equals(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(value, CultureInfo.InvariantCulture)));
                            editor = combo;
                        }
                        else
                        {
                            editor = new TextBox { Text = Convert.ToString(value, CultureInfo.InvariantCulture), Dock = DockStyle.Fill };
                        }
                        var label = new Label { Text = property.Title ?? property.Name, AutoSize = true };
                        new ToolTip().SetToolTip(label, property.Description);
                        table.Controls.Add(label);
                        table.Controls.Add(editor);
                        editors.Add((target, property, editor));
                    }
                }
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK" };
                ok.Click += (s, e) =>
                {
                    foreach (var (_, property, editor) in editors)
                    {
                        // Validation stops at the first bad row, focuses it and shows its title
                        // with the allowed range. Returning without setting DialogResult keeps the
                        // form open.
                        if (!TryParse(property, editor, out _))
                        {
                            editor.Focus();
                            MessageBox.Show(form, string.Format(CultureInfo.CurrentCulture, "{0}: {1}", property.Title ?? property.Name, DescribeRange(property)), form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // Setting DialogResult on a modal form closes it. Cancel needs no handler
                    // because its button carries DialogResult.Cancel.
                    form.DialogResult = DialogResult.OK;
                };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.Add(table);
                form.Controls.Add(buttons);
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            foreach (var (target, property, editor) in editors)
            {
                // Every editor already passed TryParse in the OK handler, so the result is ignored
                // and the parsed value is stored.
                TryParse(property, editor, out var value);
                target[property.Name] = value;
            }
            return true;
        }

        /// <summary>
        /// The typed value of an editor: Int and Double are parsed (invariant culture) and must lie
        /// within Min/Max when those are given; a listed value is taken as it is.
        /// </summary>
        private static bool TryParse(Property property, Control editor, out object value)
        {
            if (editor is ComboBox combo)
            {
                value = combo.SelectedItem;
                return value != null;
            }
            var text = editor.Text.Trim();
            // A Type that is null or names no PropertyType member leaves type at
            // default(PropertyType).
            Enum.TryParse(property.Type, true, out PropertyType type);
            switch (type)
            {
                case PropertyType.Int:
                    // Int text is read as a long, so "1.5" or "1,000" fails. For example, with Min
                    // "1", Max "10" and text "12", the text parses but fails InRange.
                    var isInt = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var integer);
                    value = integer;
                    return isInt && InRange(property, integer);
                case PropertyType.Double:
                    // The Float style without thousands separators accepts "1.5" and "2e3" but
                    // rejects "1,5".
                    var isDouble = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number);
                    value = number;
                    return isDouble && InRange(property, number);
                default:
                    value = text;
                    return true;
            }
        }

        /// <summary>
        /// A null Min or Max leaves that side open; both bounds are inclusive.
        /// </summary>
        private static bool InRange(Property property, double value)
        {
            return (property.Min == null || value >= Convert.ToDouble(property.Min, CultureInfo.InvariantCulture))
                && (property.Max == null || value <= Convert.ToDouble(property.Max, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A missing bound prints as empty, so Min null and Max "100" gives " .. 100".
        /// </summary>
        private static string DescribeRange(Property property)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} .. {1}", property.Min ?? "", property.Max ?? "");
        }
    }
}
