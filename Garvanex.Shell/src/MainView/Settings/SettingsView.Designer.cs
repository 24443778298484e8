using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;

namespace Garvanex.Shell.Views.MainView.Settings
{
    public partial class SettingsView : MultiPageDialogView
    {
        #region Designer code
        private System.ComponentModel.IContainer components = null;

        public SettingsView()
        {
            InitializeComponent();
            _okButton.Text = Properties.Resources.SettingsView_OkButtonText;
            _cancelButton.Text = Properties.Resources.SettingsView_CancelButtonText;

            ViewModelBinding += SettingsView_ViewModelBinding;
            ViewModelUnbinding += SettingsView_ViewModelUnbinding;
        }

        private void SettingsView_ViewModelUnbinding(object sender, System.EventArgs e)
        {
            ControlBindings.Clear();
        }

        private void SettingsView_ViewModelBinding(object sender, System.EventArgs e)
        {
            this.ControlBindings.Register(new Controls.Helpers.ValidationErrorUiInformer(this)
            {
                DataSource = this.ViewModel
            });
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // commandPanel
            // 
            this.LeftCommandPanel.Size = new System.Drawing.Size(830, 60);
            // 
            // SettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SettingsView";
            this.Size = new System.Drawing.Size(1080, 600);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
