using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Shared.TimeBasedAccess
{
    partial class TimeBasedAccessPageView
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
            this._calendar = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
            this.SuspendLayout();
            //
            // _calendar
            //
            this._calendar.Caption = Resources.TimeBasedAccessPageView_Calendar;
            this._calendar.Dock = System.Windows.Forms.DockStyle.Top;
            this._calendar.Name = "_calendar";
            //
            // TimeBasedAccessPageView
            //
            this.Controls.Add(this._calendar);
            this.Name = "TimeBasedAccessPageView";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(480, 200);
            this.ResumeLayout(false);
        }

        #endregion

        private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _calendar;
    }
}
