using System;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using Garvanex.Controls.Editors.GlyphSkinnedTextEdit;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// Setup of lookup editors over lists of lookup entries (a value and the text shown for it).
    /// </summary>
    public static class LookupHelpers
    {
        /// <summary>
        /// Property of a lookup entry holding its value.
        /// </summary>
        public const string ValueMember = "Value";

        /// <summary>
        /// Property of a lookup entry holding its text.
        /// </summary>
        public const string DisplayMember = "DisplayText";

        /// <summary>
        /// Usual lookup look: no column headers or footer, text completed while typing, no null prompt.
        /// </summary>
        public static void DefaultUi(this RepositoryItemLookUpEdit properties)
        {
            properties.ShowHeader = false;
            properties.ShowFooter = false;
            properties.SearchMode = SearchMode.AutoComplete;
            properties.NullText = string.Empty;
        }

        /// <summary>
        /// Shows lookup entries: the entry's text, the entry's value as the edit value, one text column.
        /// </summary>
        public static void FormatForLookupEntry(this RepositoryItemLookUpEdit properties)
        {
            properties.DisplayMember = DisplayMember;
            properties.ValueMember = ValueMember;
            properties.Columns.Clear();
            properties.Columns.Add(new LookUpColumnInfo(DisplayMember));
        }

        /// <summary>
        /// As FormatForLookupEntry for a grid lookup whose texts hold HTML
        /// (coloured text, &lt;image=N&gt; icons).
        /// </summary>
        public static void FormatForLookupEntryHtmlDraw(this Garvanex.Controls.UserControls.GarvanexRepositoryItemGridLookUpEdit properties)
        {
            properties.DisplayMember = DisplayMember;
            properties.ValueMember = ValueMember;
            properties.IsHtmlDraw = true;
            properties.View.Columns.Clear();
            properties.View.Columns.AddVisible(DisplayMember).ColumnEdit = new RepositoryItemGlyphSkinnedTextEdit { AllowHtmlDraw = DefaultBoolean.True };
        }

        /// <summary>
        /// Sets the entries as data source and returns a manager for empty and unknown values.
        /// </summary>
        public static RepositoryItemLookUpEditManager BindLookupEditSource(this RepositoryItemLookUpEdit properties, IEnumerable source)
        {
            var manager = new RepositoryItemLookUpEditManager(properties);
            manager.BindLookupEditSource(source);
            return manager;
        }

        /// <summary>
        /// Shows at most maxRows rows in the popup (fewer when the list is shorter).
        /// </summary>
        public static void UpdateRowCount(RepositoryItemLookUpEdit properties, int maxRows)
        {
            var count = properties.GetRows()?.Count ?? 0;
            properties.DropDownRows = Math.Max(1, Math.Min(maxRows, count));
        }

        /// <summary>
        /// Decides the text of a lookup for values it cannot show from its data source: the empty value and
        /// values missing from the list.
        /// </summary>
        public class RepositoryItemLookUpEditManager
        {
            private readonly RepositoryItemLookUpEdit _properties;
            private bool _handleEmpty;
            private object _emptyValue;
            private string _emptyText = string.Empty;
            private bool _handleNotInList;
            private string _notInListText;

            public RepositoryItemLookUpEditManager(RepositoryItemLookUpEdit properties)
            {
                _properties = properties;
                _properties.CustomDisplayText += OnCustomDisplayText;
            }

            public class NotInListEventArgs : EventArgs
            {
                public NotInListEventArgs(object value, string displayText)
                {
                    Value = value;
                    DisplayText = displayText;
                }

                public object Value { get; }

                public string DisplayText { get; set; }
            }

            /// <summary>
            /// Asks for the text of a value missing from the list.
            /// </summary>
            public event EventHandler<NotInListEventArgs> NotInList;

            public RepositoryItemLookUpEditManager BindLookupEditSource(IEnumerable source)
            {
                _properties.DataSource = source;
                UpdateRowCount(_properties, 10);
                return this;
            }

            /// <summary>
            /// Shows text for null and for emptyValue.
            /// </summary>
            public RepositoryItemLookUpEditManager HandleEmpty(object emptyValue = null, string text = "")
            {
                _handleEmpty = true;
                _emptyValue = emptyValue;
                _emptyText = text ?? string.Empty;
                _properties.OwnerEdit?.Refresh();
                return this;
            }

            /// <summary>
            /// Shows text (or, when null, the text given by <see cref="NotInList"/>) for values missing from the list.
            /// </summary>
            public RepositoryItemLookUpEditManager HandleNotInList(string text = null)
            {
                _handleNotInList = true;
                _notInListText = text;
                _properties.OwnerEdit?.Refresh();
                return this;
            }

            /// <summary>
            /// Stops deciding texts.
            /// </summary>
            public void Unsubscribe()
            {
                _properties.CustomDisplayText -= OnCustomDisplayText;
            }

            private void OnCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
            {
                var value = e.Value;
                if (_handleEmpty && (value == null || value is DBNull || Equals(value, _emptyValue)))
                {
                    e.DisplayText = _emptyText;
                    return;
                }

                if (_handleNotInList && value != null && !(value is DBNull) && _properties.GetDataSourceRowByKeyValue(value) == null)
                {
                    if (_notInListText != null)
                    {
                        e.DisplayText = _notInListText;
                        return;
                    }

                    var args = new NotInListEventArgs(value, Convert.ToString(value));
                    NotInList?.Invoke(this, args);
                    e.DisplayText = args.DisplayText;
                }
            }
        }
    }
}
