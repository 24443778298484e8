using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Garvanex.Controls.Helpers;

namespace Garvanex.Controls.CustomRepositoryItem
{
    /// <summary>
    /// A small editor without input that only carries a value, so a validation error of that value can be
    /// shown (by its error icon) at the place of the holder.
    /// </summary>
    public class ErrorHolder : BaseEdit, IGarvanexControl
    {
        public ErrorHolder()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            TabStop = false;
            Size = new Size(16, 16);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItem();

        protected override void UpdateDisplay()
        {
            Invalidate();
        }
    }
}
