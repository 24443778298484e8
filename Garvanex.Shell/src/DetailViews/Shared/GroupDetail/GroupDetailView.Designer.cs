namespace Garvanex.Shell.Views.DetailViews.Shared.GroupDetail {
    partial class GroupDetailView<T> {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._titleDetailedTextbox = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._flowLayoutPanel = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).BeginInit();
            this.Panel.SuspendLayout();
            this.ScrollableControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._titleDetailedTextbox.TextEditProperties)).BeginInit();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel
            // 
            this.Panel.Controls.Add(this._flowLayoutPanel);
            this.Panel.Size = new System.Drawing.Size(721, 97);
            // 
            // ScrollableControl
            // 
            this.ScrollableControl.Size = new System.Drawing.Size(721, 226);
            // 
            // _titleDetailedTextbox
            // 
            this._titleDetailedTextbox.AutoSize = true;
            this._titleDetailedTextbox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._titleDetailedTextbox.Caption = "Title";
            this._titleDetailedTextbox.Description = "Server group name";
            this._titleDetailedTextbox.Dock = System.Windows.Forms.DockStyle.Top;
            this._titleDetailedTextbox.EditMaximumSize = new System.Drawing.Size(0, 0);
            this._titleDetailedTextbox.Location = new System.Drawing.Point(0, 0);
            this._titleDetailedTextbox.Margin = new System.Windows.Forms.Padding(0);
            this._titleDetailedTextbox.MinimumSize = new System.Drawing.Size(400, 0);
            this._titleDetailedTextbox.Name = "_titleDetailedTextbox";
            this._titleDetailedTextbox.Size = new System.Drawing.Size(400, 77);
            this._titleDetailedTextbox.TabIndex = 0;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.AutoSize = true;
            this._flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._flowLayoutPanel.Controls.Add(this._titleDetailedTextbox);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._flowLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this._flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(701, 77);
            this._flowLayoutPanel.TabIndex = 3;
            this._flowLayoutPanel.WrapContents = false;
            // 
            // GroupDetailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GroupDetailView";
            this.Size = new System.Drawing.Size(721, 226);
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).EndInit();
            this.Panel.ResumeLayout(false);
            this.Panel.PerformLayout();
            this.ScrollableControl.ResumeLayout(false);
            this.ScrollableControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._titleDetailedTextbox.TextEditProperties)).EndInit();
            this._flowLayoutPanel.ResumeLayout(false);
            this._flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _flowLayoutPanel;
        private Garvanex.Controls.UserControls.GarvanexTextBox _titleDetailedTextbox;
    }
}
