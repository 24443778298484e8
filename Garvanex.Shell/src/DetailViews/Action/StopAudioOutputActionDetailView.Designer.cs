namespace Garvanex.Shell.Views.DetailViews.Action
{
    using Controls.Helpers;
    using Garvanex.Controls.Controls;
    using Garvanex.Controls.Editors.CustomIconTextEdit;
    using Garvanex.Controls.Layouts;
    using Garvanex.Controls.UserControls;
    using Garvanex.Shell.Helpers;

    partial class StopAudioOutputActionDetailView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StopAudioOutputActionDetailView));
            Scrollable = new GarvanexScrollableControl();
            Panel = new GarvanexPanel();
            Table = new GarvanexTableLayoutPanel();
            _target = new GarvanexIconEditBox();
            _title = new GarvanexTextBox();
            _actionType = new GarvanexIconEditBox();
            Scrollable.Panel.SuspendLayout();
            Scrollable.SuspendLayout();
            Panel.BeginInit();
            Panel.SuspendLayout();
            Table.SuspendLayout();
            _target.IconTextEditProperties.BeginInit();
            _title.TextEditProperties.BeginInit();
            _actionType.IconTextEditProperties.BeginInit();
            SuspendLayout();
            // 
            // Scrollable
            // 
            Scrollable.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(Scrollable, "Scrollable");
            Scrollable.Name = "Scrollable";
            // 
            // Scrollable.Panel
            // 
            Scrollable.Panel.Controls.Add(Panel);
            // 
            // Panel
            // 
            resources.ApplyResources(Panel, "Panel");
            Panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            Panel.ContentImageOffset = new System.Drawing.Point(0, 0);
            Panel.Controls.Add(Table);
            Panel.Name = "Panel";
            // 
            // Table
            // 
            resources.ApplyResources(Table, "Table");
            Table.Controls.Add(_target, 0, 2);
            Table.Controls.Add(_title, 0, 1);
            Table.Controls.Add(_actionType, 0, 0);
            Table.LineColor = System.Drawing.Color.Empty;
            Table.LineWidth = 0F;
            Table.Name = "Table";
            // 
            // _target
            // 
            resources.ApplyResources(_target, "_target");
            _target.EditMaximumSize = new System.Drawing.Size(380, 0);
            _target.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _target.IconTextEditProperties.Image = null;
            _target.IconTextEditProperties.ImageHorizontalAlignment = ImageHorizontalAlignment.Left;
            _target.IconTextEditProperties.ReadOnly = true;
            _target.IsButtonVisible = true;
            _target.Name = "_target";
            // 
            // _title
            // 
            resources.ApplyResources(_title, "_title");
            _title.EditMaximumSize = new System.Drawing.Size(380, 0);
            _title.Name = "_title";
            // 
            // _actionType
            // 
            resources.ApplyResources(_actionType, "_actionType");
            _actionType.EditMaximumSize = new System.Drawing.Size(380, 0);
            _actionType.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _actionType.IconTextEditProperties.Image = null;
            _actionType.IconTextEditProperties.ImageHorizontalAlignment = ImageHorizontalAlignment.Left;
            _actionType.IconTextEditProperties.ReadOnly = true;
            _actionType.IsButtonVisible = true;
            _actionType.Name = "_actionType";
            // 
            // StopAudioOutputActionDetailView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(Scrollable);
            Name = "StopAudioOutputActionDetailView";
            Scrollable.Panel.ResumeLayout(false);
            Scrollable.Panel.PerformLayout();
            Scrollable.ResumeLayout(false);
            Scrollable.PerformLayout();
            Panel.EndInit();
            Panel.ResumeLayout(false);
            Panel.PerformLayout();
            Table.ResumeLayout(false);
            Table.PerformLayout();
            _target.IconTextEditProperties.EndInit();
            _title.TextEditProperties.EndInit();
            _actionType.IconTextEditProperties.EndInit();
            ResumeLayout(false);
        }

        // ReSharper disable UnusedMember.Global
        protected GarvanexIconEditBox _actionType;
        private GarvanexTextBox _title;

        // ReSharper restore UnusedMember.Global
        private GarvanexScrollableControl Scrollable;
        private GarvanexPanel Panel;
        private GarvanexTableLayoutPanel Table;
        private GarvanexIconEditBox _target;

        #endregion
    }
}
