/*
 * Binds the device bulk-edit dialog to DevicesDialogViewModel through ViewModelType. Its own setup
 * only sets font scaling and the control name. Dispose releases the components container when one
 * exists.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.BulkEdit.Device
{
    /// <summary>
    /// Dialog view of the device bulk editor.
    /// </summary>
    public class DeviceView : MultiDetailPageView
    {
        private IContainer components;

        public DeviceView()
        {
            InitializeComponent();
            ViewModelType = typeof(DevicesDialogViewModel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            Name = "DeviceView";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
