using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.UserCalendar
{
    partial class DayPageView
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
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._newDay = new Garvanex.Controls.UserControls.GarvanexDateTimeEdit();
            this._addButton = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._days = new Garvanex.Controls.Controls.GarvanexListBox();
            this._removeButton = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._table.SuspendLayout();
            this.SuspendLayout();
            //
            // _table
            //
            this._table.ColumnCount = 2;
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowCount = 2;
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.Controls.Add(this._newDay, 0, 0);
            this._table.Controls.Add(this._addButton, 1, 0);
            this._table.Controls.Add(this._days, 0, 1);
            this._table.Controls.Add(this._removeButton, 1, 1);
            this._table.Dock = System.Windows.Forms.DockStyle.Fill;
            this._table.Name = "_table";
            //
            // _newDay
            //
            this._newDay.Dock = System.Windows.Forms.DockStyle.Fill;
            this._newDay.Name = "_newDay";
            //
            // _addButton
            //
            this._addButton.Name = "_addButton";
            this._addButton.Size = new System.Drawing.Size(90, 26);
            this._addButton.Text = Resources.DayPageView_Add;
            //
            // _days
            //
            this._days.Dock = System.Windows.Forms.DockStyle.Fill;
            this._days.Name = "_days";
            this._days.SelectedIndexChanged += new System.EventHandler(this.Days_SelectedIndexChanged);
            //
            // _removeButton
            //
            this._removeButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._removeButton.Name = "_removeButton";
            this._removeButton.Size = new System.Drawing.Size(90, 26);
            this._removeButton.Text = Resources.DayPageView_Remove;
            //
            // DayPageView
            //
            this.Controls.Add(this._table);
            this.Name = "DayPageView";
            this.Size = new System.Drawing.Size(480, 360);
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexDateTimeEdit _newDay;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _addButton;
        private Garvanex.Controls.Controls.GarvanexListBox _days;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _removeButton;
    }
}
