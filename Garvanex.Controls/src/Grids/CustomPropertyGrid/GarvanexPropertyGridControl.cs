/*
 * Shows objects in a DevExpress property grid so that properties marked with
 * EditorControlAttribute get the editor it names. The SelectedObjects setter wraps each object in
 * a custom type descriptor, which replaces those properties with descriptors that may be made
 * read-only. When UsePopup is set, those descriptors supply a drop-down UITypeEditor. That editor
 * creates a new repository item from the attribute each time it opens, chooses an editor control
 * to match it, and returns the value the user leaves in it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Garvanex.Controls.CustomRepositoryItem;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

namespace Garvanex.Controls.Grids.CustomPropertyGrid
{
    /// <summary>
    /// Names the editor of a property in a <see cref="GarvanexPropertyGridControl"/>: the editor of the given
    /// repository item type, shown in a drop-down (usePopup) and read-only unless allowEdit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class EditorControlAttribute : Attribute
    {
        public EditorControlAttribute(Type repositoryItemType, bool usePopup = true, bool allowEdit = true,
            DefaultBoolean allowHtmlDraw = DefaultBoolean.Default, DefaultBoolean allowGlyphSkinning = DefaultBoolean.Default)
        {
            RepositoryItemType = repositoryItemType;
            UsePopup = usePopup;
            AllowEdit = allowEdit;
            AllowHtmlDraw = allowHtmlDraw;
            AllowGlyphSkinning = allowGlyphSkinning;
        }

        public Type RepositoryItemType { get; }

        public bool UsePopup { get; }

        public bool AllowEdit { get; }

        public DefaultBoolean AllowHtmlDraw { get; }

        public DefaultBoolean AllowGlyphSkinning { get; }

        /// <summary>
        /// A new editor settings object of the named type, with the HTML and glyph settings applied where it has them.
        /// </summary>
        public RepositoryItem CreateRepositoryItem()
        {
            // Requires a type derived from RepositoryItem with a parameterless constructor. The
            // two settings are set by property name through TypeDescriptor, and an item that lacks
            // either property is skipped for that setting.
            var item = (RepositoryItem)Activator.CreateInstance(RepositoryItemType);
            TypeDescriptor.GetProperties(item)[nameof(AllowHtmlDraw)]?.SetValue(item, AllowHtmlDraw);
            TypeDescriptor.GetProperties(item)[nameof(AllowGlyphSkinning)]?.SetValue(item, AllowGlyphSkinning);
            return item;
        }
    }

    /// <summary>
    /// Property grid that honours <see cref="EditorControlAttribute"/>: such properties get the named editor.
    /// </summary>
    public class GarvanexPropertyGridControl : PropertyGridControl
    {
        /// <summary>
        /// Holds the unwrapped objects: the getter returns these, while the base grid receives the
        /// wrapping descriptors.
        /// </summary>
        private object[] _selectedObjects = new object[0];

        public new object[] SelectedObjects
        {
            get => _selectedObjects;
            set
            {
                // A null value clears the grid. Each object gets its own wrapper, so properties
                // are read and written on the original object.
                _selectedObjects = value ?? new object[0];
                base.SelectedObjects = _selectedObjects.Select(x => (object)new EditorControlTypeDescriptor(x)).ToArray();
            }
        }

        /// <summary>
        /// Usual look: categories shown, lines drawn.
        /// </summary>
        public GarvanexPropertyGridControl DefaultUi()
        {
            OptionsView.ShowRootCategories = true;
            OptionsView.ShowHorzLines = true;
            return this;
        }

        /// <summary>
        /// An object whose properties carry the editors named by their EditorControl attributes.
        /// </summary>
        private sealed class EditorControlTypeDescriptor : CustomTypeDescriptor
        {
            private readonly object _instance;

            /// <summary>
            /// Starts from the object's own type descriptor, so attributes and properties from any
            /// registered provider are kept.
            /// </summary>
            public EditorControlTypeDescriptor(object instance) : base(TypeDescriptor.GetProvider(instance).GetTypeDescriptor(instance))
            {
                _instance = instance;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return Wrap(base.GetProperties(attributes));
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return Wrap(base.GetProperties());
            }

            /// <summary>
            /// Returns the wrapped object rather than this descriptor, so property getters and
            /// setters run against the real instance.
            /// </summary>
            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                return _instance;
            }

            private static PropertyDescriptorCollection Wrap(PropertyDescriptorCollection properties)
            {
                // Properties without the attribute are passed through unchanged; each marked
                // property is replaced by a wrapper holding that attribute.
                return new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>()
                    .Select(p => p.Attributes[typeof(EditorControlAttribute)] is EditorControlAttribute a ? new EditorControlPropertyDescriptor(p, a) : p)
                    .ToArray());
            }
        }

        private sealed class EditorControlPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor _inner;
            private readonly EditorControlAttribute _attribute;

            /// <summary>
            /// Passing inner to the base constructor copies its name and attributes, and every
            /// value operation below goes to inner.
            /// </summary>
            public EditorControlPropertyDescriptor(PropertyDescriptor inner, EditorControlAttribute attribute) : base(inner)
            {
                _inner = inner;
                _attribute = attribute;
            }

            public override Type ComponentType => _inner.ComponentType;

            /// <summary>
            /// Read-only when the property itself is read-only or the attribute forbids editing, so
            /// AllowEdit can only remove write access, never grant it.
            /// </summary>
            public override bool IsReadOnly => _inner.IsReadOnly || !_attribute.AllowEdit;

            public override Type PropertyType => _inner.PropertyType;

            public override bool CanResetValue(object component) => _inner.CanResetValue(component);

            public override object GetValue(object component) => _inner.GetValue(component);

            public override void ResetValue(object component) => _inner.ResetValue(component);

            public override void SetValue(object component, object value) => _inner.SetValue(component, value);

            public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(component);

            public override object GetEditor(Type editorBaseType)
            {
                // Only UITypeEditor requests are answered with the drop-down, and only when
                // UsePopup is set; all others go to the wrapped property.
                return editorBaseType == typeof(UITypeEditor) && _attribute.UsePopup ? new RepositoryItemTypeEditor(_attribute) : _inner.GetEditor(editorBaseType);
            }
        }

        /// <summary>
        /// Edits a value in a drop-down with the editor of the attribute's repository item.
        /// </summary>
        private sealed class RepositoryItemTypeEditor : UITypeEditor
        {
            private readonly EditorControlAttribute _attribute;

            public RepositoryItemTypeEditor(EditorControlAttribute attribute)
            {
                _attribute = attribute;
            }

            /// <summary>
            /// The editor control for the settings: their own (Garvanex pickers), or the suite editor of their kind.
            /// </summary>
            private static BaseEdit CreateEditor(RepositoryItem item)
            {
                // Cases are tried in order and the first match wins, so an item implementing
                // IEditorFactory always builds its own editor; any other item gets a plain
                // TextEdit.
                switch (item)
                {
                    case IEditorFactory factory:
                        return factory.CreateEditor();
                    case Garvanex.Controls.CustomRepositoryItem.GarvanexRepositoryItemSolidColorEdit _:
                        return new Garvanex.Controls.Controls.GarvanexSolidColorEdit();
                    case RepositoryItemColorEdit _:
                        return new ColorEdit();
                    case RepositoryItemCheckEdit _:
                        return new CheckEdit();
                    case RepositoryItemTrackBar _:
                        return new TrackBarControl();
                    case RepositoryItemTimeSpanEdit _:
                        return new TimeSpanEdit();
                    default:
                        return new TextEdit();
                }
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // Without the Windows Forms editor service nothing can drop down, so the value
                // comes back unchanged.
                var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (service == null)
                    return value;

                // A new repository item and editor are created on every open. DropDownControl
                // returns when the drop-down closes, and the edited value is read before the using
                // block disposes the editor.
                using (var editor = CreateEditor(_attribute.CreateRepositoryItem()))
                {
                    editor.EditValue = value;
                    editor.Width = 250;
                    service.DropDownControl(editor);
                    return editor.EditValue;
                }
            }
        }
    }
}
