/*
 * Stands in for a button wherever an IButtonControl is expected: PerformClick raises Clicked
 * instead of clicking a control, NotifyDefault does nothing, and DialogResult is only stored.
 */
using System;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile
{
    public class ButtonControlSurrogate : IButtonControl
    {
        public void NotifyDefault(bool value)
        {

        }

        public void PerformClick()
        {
            OnClicked();
        }

        public DialogResult DialogResult { get; set; }

        public event EventHandler Clicked;

        protected virtual void OnClicked()
        {
            var handler = Clicked;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
