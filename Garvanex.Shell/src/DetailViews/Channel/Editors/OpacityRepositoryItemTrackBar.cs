/*
 * A track-bar editor item limited to the range 0 to 255, drawn without tick marks and moved by the
 * mouse wheel. Its editability is not fixed by the base class: it is read from a private flag that
 * callers switch at run time through SetEditable.
 */
using Garvanex.Controls.Controls;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Infrastructure.Bindings;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors {
    public class OpacityRepositoryItemTrackBar : GarvanexRepositoryItemTrackBar, ICustomRepositoryItem {
        private bool _editable = true;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="OpacityRepositoryItemTrackBar"/>.
        /// </summary>
        public OpacityRepositoryItemTrackBar() {
            Minimum = 0;
            Maximum = 255;
            TickStyle = TickStyle.None;
            AllowMouseWheel = true;
        }

        /// <summary>
        /// Returns the flag set by SetEditable instead of the base value. The flag starts as true,
        /// so the item is editable until SetEditable(false) is called.
        /// </summary>
        public override bool Editable {
            get {
                return _editable;
            }
        }

        [Category("IM")]
        [Description("Обновление при каждом изменении позиции бегунка.")]
        [DefaultValue(false)]
        public bool IsInstantUpdate { get; set; }

        public void SetEditable(bool value) {
            _editable = value;
        }

        public void SetDataContext(object dataContext) {
        }

        protected override void OnOwnerEditChanged() {

        }
    }
}
