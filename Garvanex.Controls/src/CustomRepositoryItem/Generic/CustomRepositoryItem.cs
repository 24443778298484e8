using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Garvanex.Controls.CustomRepositoryItem.Generic
{
    /// <summary>
    /// Editor settings whose editor is a Garvanex picker control (TEditor, an <see cref="IEditValue"/>),
    /// for property grid rows and grid cells.
    /// </summary>
    public class CustomRepositoryItem<TEditor> : RepositoryItem, ICustomRepositoryItem, IEditorFactory where TEditor : Control, IEditValue, new()
    {
        public BaseEdit CreateEditor() => new CustomEditorHost<TEditor>();
    }

    /// <summary>
    /// Hosts a picker control as a value editor: the picker's value is the editor's value.
    /// </summary>
    public class CustomEditorHost<TEditor> : BaseEdit where TEditor : Control, IEditValue, new()
    {
        private static readonly System.Reflection.PropertyInfo EditValueProperty = typeof(TEditor).GetProperty(nameof(IEditValue.EditValue));

        public CustomEditorHost()
        {
            Editor = new TEditor { Dock = DockStyle.Fill };
            Editor.EditValueChanged += (s, e) =>
            {
                if (!IsUpdatingDisplay)
                    ChangeEditValue(Editor.EditValue, false);
            };
            Controls.Add(Editor);
            Height = Editor.Height;
        }

        public TEditor Editor { get; }

        protected override RepositoryItem CreateRepositoryItem() => new CustomRepositoryItem<TEditor>();

        protected override void UpdateDisplay()
        {
            if (Editor != null && EditValueProperty?.CanWrite == true && !Equals(Editor.EditValue, EditValue))
                EditValueProperty.SetValue(Editor, EditValue);
        }
    }
}
