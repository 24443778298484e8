using System;
using System.Collections;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using Garvanex.Controls.Editors.CustomIconTextEdit;

namespace Garvanex.Controls.CustomRepositoryItem
{
    /// <summary>
    /// Settings of a Garvanex editor beyond the suite's: whether a changed value paints the editor in the
    /// "changed" colour.
    /// </summary>
    public interface IChangedBackColorProperties
    {
        bool UseChangedBackColor { get; set; }
    }

    public class GarvanexRepositoryItemTextEdit : RepositoryItemTextEdit, IChangedBackColorProperties
    {
        public bool UseChangedBackColor { get; set; } = true;
    }

    /// <summary>
    /// Text edit settings with an icon drawn inside the editor.
    /// </summary>
    public class GarvanexRepositoryItemIconTextEdit : GarvanexRepositoryItemTextEdit
    {
        private Image _image;
        private ImageHorizontalAlignment _imageHorizontalAlignment = ImageHorizontalAlignment.Left;

        public Image Image
        {
            get => _image;
            set { _image = value; OnPropertiesChanged(); }
        }

        public ImageHorizontalAlignment ImageHorizontalAlignment
        {
            get => _imageHorizontalAlignment;
            set { _imageHorizontalAlignment = value; OnPropertiesChanged(); }
        }
    }

    public class GarvanexRepositoryItemMemoEdit : RepositoryItemMemoEdit, IChangedBackColorProperties
    {
        public bool UseChangedBackColor { get; set; } = true;

        /// <summary>
        /// Height of the editor in text lines; 0 keeps the designed height.
        /// </summary>
        public int PreferredHeightLinesCount { get; set; }
    }

    public class GarvanexRepositoryItemCheckEdit : RepositoryItemCheckEdit, IChangedBackColorProperties
    {
        private DevExpress.Utils.DefaultBoolean _centerCaption;

        public bool UseChangedBackColor { get; set; } = true;

        /// <summary>
        /// Centres the caption (and the check box with it) in the editor.
        /// </summary>
        public DevExpress.Utils.DefaultBoolean CenterCaption
        {
            get => _centerCaption;
            set { _centerCaption = value; OnPropertiesChanged(); }
        }
    }

    /// <summary>
    /// Lookup settings: an empty value shows <see cref="EmptyText"/>, a value missing from the data source
    /// asks <see cref="NotInList"/> for its text.
    /// </summary>
    public class GarvanexRepositoryItemLookUpEdit : RepositoryItemLookUpEdit, IChangedBackColorProperties
    {
        public GarvanexRepositoryItemLookUpEdit()
        {
            CustomDisplayText += OnCustomDisplayText;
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

        public event EventHandler<NotInListEventArgs> NotInList;

        public bool UseChangedBackColor { get; set; } = true;

        /// <summary>
        /// Filters the popup rows by the typed text in the editor itself rather than in the data source.
        /// </summary>
        public bool UseCustomDataAdapterFilter { get; set; }

        /// <summary>
        /// Shows <see cref="EmptyText"/> for null or <see cref="EmptyValue"/>.
        /// </summary>
        public bool HandleEmptyText { get; set; }

        /// <summary>
        /// Raises <see cref="NotInList"/> for values the data source does not hold.
        /// </summary>
        public bool HandleNotInList { get; set; }

        public object EmptyValue { get; set; }

        public string EmptyText { get; set; } = string.Empty;

        private void OnCustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            var value = e.Value;
            if (HandleEmptyText && (value == null || value is DBNull || Equals(value, EmptyValue)))
            {
                e.DisplayText = EmptyText ?? string.Empty;
                return;
            }

            if (HandleNotInList && value != null && !(value is DBNull) && GetDataSourceRowByKeyValue(value) == null)
            {
                var args = new NotInListEventArgs(value, Convert.ToString(value));
                NotInList?.Invoke(this, args);
                e.DisplayText = args.DisplayText;
            }
        }
    }

    public class GarvanexRepositoryItemColorEdit : RepositoryItemColorEdit, IChangedBackColorProperties
    {
        public bool UseChangedBackColor { get; set; } = true;

        /// <summary>
        /// Writes the colour to the value as soon as it is picked, not on closing the popup.
        /// </summary>
        public bool IsInstantUpdate { get; set; }
    }

    public class GarvanexRepositoryItemTrackBar : RepositoryItemTrackBar, IChangedBackColorProperties, ICustomRepositoryItem
    {
        public bool UseChangedBackColor { get; set; } = true;

        public bool AllowMouseWheel { get; set; } = true;

        /// <summary>
        /// Whether the user may move the slider.
        /// </summary>
        public virtual bool Editable => !ReadOnly;

        /// <summary>
        /// Called when an editor takes these settings; shows them in that editor.
        /// </summary>
        protected internal virtual void OnOwnerEditChanged()
        {
            OnPropertiesChanged();
        }
    }

    public class GarvanexRepositoryItemSolidColorEdit : GarvanexRepositoryItemColorEdit
    {
    }

    public class GarvanexRepositoryItemTimeSpanEdit : RepositoryItemTimeSpanEdit, IChangedBackColorProperties
    {
        public bool UseChangedBackColor { get; set; } = true;

        /// <summary>
        /// Checks the value while it is typed, not only on leaving the editor.
        /// </summary>
        public bool ValidateImmediately { get; set; }
    }

    /// <summary>
    /// Editor settings that make their own editor control.
    /// </summary>
    public interface IEditorFactory
    {
        DevExpress.XtraEditors.BaseEdit CreateEditor();
    }

    /// <summary>
    /// Marks editor settings made for a Garvanex control.
    /// </summary>
    public interface ICustomRepositoryItem
    {
    }

    /// <summary>
    /// An editor control that edits one value (a picker used inside a detail page).
    /// </summary>
    public interface IEditValue
    {
        object EditValue { get; }

        event EventHandler EditValueChanged;
    }
}
