/*
 * Keeps one child view visible at a time. Setting SelectedControl adds the view if needed, hides
 * every other child, fills the panel with the chosen view and then raises ControlSelected.
 * Children added later stay hidden unless they are the selected one. Removing the selected view
 * clears the selection and raises the event again.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Garvanex.Views
{
    /// <summary>
    /// Holds several views and shows one of them (<see cref="SelectedControl"/>), filling the collection.
    /// </summary>
    public class ViewCollection : PanelControl
    {
        private Control _selectedControl;

        public ViewCollection()
        {
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }

        /// <summary>
        /// Raised after another view was shown.
        /// </summary>
        public event EventHandler ControlSelected;

        /// <summary>
        /// The view shown; null hides all. A view not yet in the collection is added.
        /// </summary>
        public Control SelectedControl
        {
            get => _selectedControl;
            set
            {
                if (ReferenceEquals(_selectedControl, value))
                    return;

                SuspendLayout();
                try
                {
                    // OnControlAdded still compares against the old selection here, so the new
                    // view starts hidden until the loop below shows it.
                    if (value != null && !Controls.Contains(value))
                        Controls.Add(value);

                    _selectedControl = value;

                    foreach (Control control in Controls)
                        control.Visible = ReferenceEquals(control, value);

                    if (value != null)
                    {
                        value.Dock = DockStyle.Fill;
                        value.BringToFront();
                    }
                }
                finally
                {
                    // Layout is suspended across the switch, so hiding, docking and reordering
                    // cause one layout pass.
                    ResumeLayout(true);
                }

                // This is skipped when the same view is set again, because of the early return
                // above.
                ControlSelected?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Visible = ReferenceEquals(e.Control, _selectedControl);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (ReferenceEquals(e.Control, _selectedControl))
            {
                // No other child is made visible, so the panel shows nothing until a new view is
                // selected.
                _selectedControl = null;
                ControlSelected?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
