namespace Garvanex.Shell.Views.DetailViews.Map.Editors {
    partial class ChannelEditor {

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ChannelEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GridCell;
            this.MinimumSize = new System.Drawing.Size(0, 30);
            this.Name = "ChannelEditor";
            this.Size = new System.Drawing.Size(0, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
