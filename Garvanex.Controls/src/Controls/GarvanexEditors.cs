/*
 * Defines the library's data editors. Each one wraps a DevExpress editor, creates a Garvanex
 * repository item for itself through CreateRepositoryItem, and exposes that item through a typed
 * Properties property. Most of them also carry an IsChanged flag. Setting the flag stores it and
 * passes it to ChangedMarker, which colours the editor and its inner text box. Some editors add
 * their own behaviour: setting text through the mask box, setting the memo height from a line
 * count, showing a password character, or refreshing the lookup editor when its empty-text or
 * not-in-list handling changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Controls.Helpers;

namespace Garvanex.Controls.Controls
{
    /// <summary>
    /// Paints an editor whose value differs from the saved one.
    /// </summary>
    internal static class ChangedMarker
    {
        public static readonly Color ChangedBackColor = Color.FromArgb(255, 250, 220);

        public static void Apply(BaseEdit edit, bool isChanged)
        {
            // The changed colour is used unless the repository item implements
            // IChangedBackColorProperties and turns UseChangedBackColor off.
            var useColor = !(edit.Properties is IChangedBackColorProperties p) || p.UseChangedBackColor;
            // Example: isChanged is true but the item opts out, so the colour is Color.Empty and
            // the editor looks unchanged.
            var color = isChanged && useColor ? ChangedBackColor : Color.Empty;

            // Color.Empty is also used to clear the mark when isChanged is false.
            edit.BackColor = color;
            // Inner text boxes are coloured separately. When the mark is cleared they get the
            // window colour rather than Empty.
            foreach (Control child in edit.Controls)
                if (child is TextBoxBase)
                    child.BackColor = color.IsEmpty ? SystemColors.Window : color;
        }
    }

    public class GarvanexTextEdit : TextEdit, IGarvanexControl
    {
        private bool _isChanged;

        public GarvanexTextEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        /// <summary>
        /// The typed Properties getter below casts to this type, so the cast only holds because
        /// this override creates the item.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemTextEdit();

        public new GarvanexRepositoryItemTextEdit Properties => (GarvanexRepositoryItemTextEdit)base.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        /// <summary>
        /// The value differs from the stored one; shown by the changed colour.
        /// </summary>
        public bool IsChanged
        {
            get => _isChanged;
            set { _isChanged = value; ChangedMarker.Apply(this, value); }
        }

        /// <summary>
        /// Puts text into the editor as if typed, so it becomes the value.
        /// </summary>
        public void SetText(string text)
        {
            // Writing to the mask box rather than EditValue makes the text go through the same
            // path as typing.
            MaskBox.Text = text;
        }
    }

    public class GarvanexIconTextEdit : CustomIconTextEditControl, IGarvanexControl
    {
        private bool _isChanged;

        public GarvanexIconTextEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public bool IsChanged
        {
            get => _isChanged;
            set { _isChanged = value; ChangedMarker.Apply(this, value); }
        }
    }

    public class GarvanexIconPasswordEdit : CustomIconTextEditControl, IGarvanexControl
    {
        public GarvanexIconPasswordEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            // Every password edit masks its input with the system password character from
            // construction on.
            Properties.UseSystemPasswordChar = true;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }
    }

    public class GarvanexMemoEdit : MemoEdit, IGarvanexControl
    {
        private bool _isChanged;

        public GarvanexMemoEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemMemoEdit();

        public new GarvanexRepositoryItemMemoEdit Properties => (GarvanexRepositoryItemMemoEdit)base.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public bool IsChanged
        {
            get => _isChanged;
            set { _isChanged = value; ChangedMarker.Apply(this, value); }
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();

            // Only a positive line count sets the height: the count times the font height, plus 8.
            // Example: 3 lines at a font height of 13 give 47.
            if (Properties is GarvanexRepositoryItemMemoEdit p && p.PreferredHeightLinesCount > 0)
                Height = p.PreferredHeightLinesCount * Font.Height + 8;
        }
    }

    public class GarvanexCheckEdit : CheckEdit, IGarvanexControl
    {
        private bool _isChanged;

        public GarvanexCheckEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemCheckEdit();

        public new GarvanexRepositoryItemCheckEdit Properties => (GarvanexRepositoryItemCheckEdit)base.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public bool IsChanged
        {
            get => _isChanged;
            set { _isChanged = value; ChangedMarker.Apply(this, value); }
        }

        /// <summary>
        /// Anchor of the validation error binding (see ValidationAnchor bindings): the error text of the
        /// bound property is shown on this check box.
        /// </summary>
        public object ValidationAnchor { get; set; }
    }

    public class GarvanexLookupEdit : LookUpEdit, IGarvanexControl
    {
        private bool _isChanged;

        public GarvanexLookupEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemLookUpEdit();

        public new GarvanexRepositoryItemLookUpEdit Properties => (GarvanexRepositoryItemLookUpEdit)base.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public bool IsChanged
        {
            get => _isChanged;
            set { _isChanged = value; ChangedMarker.Apply(this, value); }
        }

        /// <summary>
        /// Shows Properties.EmptyText for an empty value.
        /// </summary>
        public bool HandleEmptyText
        {
            get => Properties.HandleEmptyText;
            // Refresh repaints at once, so the new setting shows without waiting for a value
            // change.
            set { Properties.HandleEmptyText = value; Refresh(); }
        }

        /// <summary>
        /// Asks Properties.NotInList for the text of a value the data source does not hold.
        /// </summary>
        public bool HandleNotInList
        {
            get => Properties.HandleNotInList;
            // Refresh repaints, so the text shown for values missing from the data source follows
            // the new setting at once.
            set { Properties.HandleNotInList = value; Refresh(); }
        }
    }

    public class GarvanexColorEdit : ColorEdit, IGarvanexControl
    {
        private bool _isChanged;

        public GarvanexColorEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemColorEdit();

        public new GarvanexRepositoryItemColorEdit Properties => (GarvanexRepositoryItemColorEdit)base.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public bool IsChanged
        {
            get => _isChanged;
            set { _isChanged = value; ChangedMarker.Apply(this, value); }
        }
    }

    /// <summary>
    /// Colour editor without alpha and without colour names.
    /// </summary>
    public class GarvanexSolidColorEdit : GarvanexColorEdit
    {
        /// <summary>
        /// GarvanexColorEdit.Properties casts to GarvanexRepositoryItemColorEdit, so the item
        /// created here must be of that type for the inherited getter to work.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemSolidColorEdit();
    }

    public class GarvanexTimeSpanEdit : TimeSpanEdit, IGarvanexControl
    {
        public GarvanexTimeSpanEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemTimeSpanEdit();

        public new GarvanexRepositoryItemTimeSpanEdit Properties => (GarvanexRepositoryItemTimeSpanEdit)base.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }
    }

    public class GarvanexTrackBarControl : TrackBarControl, IGarvanexControl
    {
        private bool _isChanged;

        public GarvanexTrackBarControl()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            // Called on the item created for this editor once the constructor has run.
            Properties.OnOwnerEditChanged();
        }

        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemTrackBar();

        public new GarvanexRepositoryItemTrackBar Properties => (GarvanexRepositoryItemTrackBar)base.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public bool IsChanged
        {
            get => _isChanged;
            set { _isChanged = value; ChangedMarker.Apply(this, value); }
        }
    }

    public class GarvanexProgressBar : ProgressBarControl, IGarvanexControl
    {
        public GarvanexProgressBar()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }
    }
}
