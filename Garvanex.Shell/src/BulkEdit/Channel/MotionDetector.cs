/*
 * Builds a bulk-edit page for motion detection settings with a mode lookup, a minimum frame
 * interval text box, a sensitivity track bar and a low-resolution-stream check box. The
 * constructor runs InitializeComponent to create and lay out the controls, sets the view model
 * type and hooks ViewModelBinding. When that event fires, the handler binds each control's value,
 * Enabled, ReadOnly and IsChanged to the matching view model property. An action binding on the
 * update mode then refreshes the mode description and shows or hides the three dependent fields
 * together, and the page's Enabled state follows the session's organization-mode flag.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities.Controls;

namespace Garvanex.Shell.Views.BulkEdit.Channel
{
    /// <summary>
    /// Bulk-edit page that binds motion detection controls to MotionDetectorDetailViewModel.
    /// </summary>
    public class MotionDetector: DetailPageView
    {
        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds four rows: mode in row 0, interval in row 1, the sensitivity wrapper in row 2 and
        /// the low-resolution check box in row 3.
        /// </summary>
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _useLowResolution;
        private Garvanex.Controls.UserControls.GarvanexTextBox _timeInterval;
        /// <summary>
        /// Its list comes from ViewModel.UpdateModes, and its Description is rewritten on every
        /// mode change.
        /// </summary>
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _mode;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Visibility is switched on this wrapper rather than on _sensitivity, so the track bar
        /// hides together with its wrapper.
        /// </summary>
        private Garvanex.Controls.UserControls.GarvanexWrapper _sensitivityWrapper;
        /// <summary>
        /// Set up with Maximum 100, a tick every 10 and eleven labels, ten of them at the values
        /// 10, 20 and so on up to 100.
        /// </summary>
        private Garvanex.Controls.Controls.GarvanexTrackBarControl _sensitivity;
        /// <summary>
        /// Scrolls _table, which is docked to the top inside it.
        /// </summary>
        private Garvanex.Controls.Controls.GarvanexScrollableControl _container;

        public MotionDetector()
        {
            // Runs first, because the binding handler uses the controls that this call creates.
            InitializeComponent();
            // This must stay MotionDetectorDetailViewModel, because the ViewModel property casts
            // base.ViewModel to it.
            ViewModelType = typeof(MotionDetectorDetailViewModel);
            // Bindings wait for this event, because the handler reads ViewModel through the typed
            // cast.
            ViewModelBinding += MotionDetectorView_ViewModelBinding;
        }

        /// <summary>
        /// Hides the base property with a typed one; the setter stores the value in the base
        /// unchanged.
        /// </summary>
        new MotionDetectorDetailViewModel ViewModel
        {
            // The cast throws InvalidCastException if the base holds any other view model type.
            get { return (MotionDetectorDetailViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }

        /// <summary>
        /// Maps a mode to the resource string shown as the lookup's description; the mode action
        /// binding calls it on each change.
        /// </summary>
        private static string GetModeDescription(MotionDetectorUpdateMode? mode)
        {
            switch (mode)
            {
                // Null gets the same description as None, but the visibility rule below still
                // hides the fields for null.
                case null:
                case MotionDetectorUpdateMode.None:
                    return Properties.Resources.MotionDetectorDetailView_MotionDetectorModes_None;
                case MotionDetectorUpdateMode.Hardware:
                    return Properties.Resources.MotionDetectorDetailView_MotionDetectorModes_Hardware;
                case MotionDetectorUpdateMode.Disabled:
                    return Properties.Resources.MotionDetectorDetailView_MotionDetectorModes_Disabled;
                case MotionDetectorUpdateMode.SoftwareHighAccuracy:
                    return Properties.Resources.MotionDetectorDetailView_MotionDetectorModes_SoftwareHA;
                case MotionDetectorUpdateMode.SoftwareHighPerformance:
                    return Properties.Resources.MotionDetectorDetailView_MotionDetectorModes_HP;
                case MotionDetectorUpdateMode.HardwareOrSoftwareHighAccuracy:
                    return Properties.Resources.MotionDetectorDetailView_MotionDetectorModes_HardwareOrSoftwareHighAccuracy;
                case MotionDetectorUpdateMode.HardwareOrSoftwareHighPerformance:
                    return Properties.Resources.MotionDetectorDetailView_MotionDetectorModes_HardwareOrSoftwareHighPerformance;
                // An enum value not listed here leaves the description empty.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Runs when the view model is bound. OnPropertyChanged pushes each edit to the view model
        /// at once instead of waiting for validation.
        /// </summary>
        private void MotionDetectorView_ViewModelBinding(object sender, EventArgs e)
        {
            // Formats the lookup before it is bound to UpdateModes, then sets its row count to 10.
            LookupHelpers.FormatForLookupEntry(_mode.LookUpEdit.Properties);
            LookupHelpers.BindLookupEditSource(_mode.LookUpEdit.Properties, ViewModel.UpdateModes);
            LookupHelpers.UpdateRowCount(_mode.LookUpEdit.Properties, 10);

            // Every editor follows the same pattern: value, Enabled from IsEditable, ReadOnly from
            // IsReadnly, and IsChanged.
            ControlBindings.AddBinding(_mode.LookUpEdit, x => x.EditValue, ViewModel,
                                       x => x.UpdateMode.Value, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            // Enabled follows IsEditable and ReadOnly follows IsReadnly, so the two states are
            // driven separately.
            ControlBindings.AddBinding(_mode.LookUpEdit, x => x.Enabled, ViewModel,
                                       x => x.UpdateMode.IsEditable, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_mode.LookUpEdit, x => x.ReadOnly, ViewModel,
                                       x => x.UpdateMode.IsReadnly, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            // Unlike the other three editors, the mode's IsChanged goes through AddBinding with
            // OnPropertyChanged, not through AddOneWayBinding.
            ControlBindings.AddBinding(_mode.LookUpEdit, x => x.IsChanged, ViewModel,
                                       x => x.UpdateMode.IsChanged, updateMode: DataSourceUpdateMode.OnPropertyChanged);

            // The text box's EditValue is bound straight to MDMinimalFrameInterval.Value.
            ControlBindings.AddBinding(_timeInterval.TextEdit, x => x.EditValue, ViewModel,
                                       x => x.MDMinimalFrameInterval.Value, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_timeInterval.TextEdit, x => x.Enabled, ViewModel,
                                       x => x.MDMinimalFrameInterval.IsEditable, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_timeInterval.TextEdit, x => x.ReadOnly, ViewModel,
                                       x => x.MDMinimalFrameInterval.IsReadnly, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            // IsChanged is bound one way, so the text box only reflects the view model's changed
            // state and never writes it back.
            ControlBindings.AddOneWayBinding(_timeInterval.TextEdit, x => x.IsChanged, ViewModel,
                                             x => x.MDMinimalFrameInterval.IsChanged);

            // The track bar's EditValue carries the sensitivity value; its range comes from
            // InitializeComponent.
            ControlBindings.AddBinding(_sensitivity, x => x.EditValue, ViewModel,
                                       x => x.MDSensitivity.Value, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_sensitivity, x => x.Enabled, ViewModel,
                                       x => x.MDSensitivity.IsEditable,
                                       updateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_sensitivity, x => x.ReadOnly, ViewModel,
                                       x => x.MDSensitivity.IsReadnly, updateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddOneWayBinding(_sensitivity, x => x.IsChanged, ViewModel, x => x.MDSensitivity.IsChanged);


            // Here the two nulls are passed by position before the update mode, which the other
            // calls name instead; the mode is still OnPropertyChanged.
            ControlBindings.AddBinding(_useLowResolution.CheckEdit, x => x.EditValue, ViewModel,
                                       x => x.MDUseLowResolutionStream.Value, null, null, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_useLowResolution.CheckEdit, x => x.Enabled, ViewModel,
                                       x => x.MDUseLowResolutionStream.IsEditable, null, null, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_useLowResolution.CheckEdit, x => x.ReadOnly, ViewModel,
                                       x => x.MDUseLowResolutionStream.IsReadnly, null, null, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddOneWayBinding(_useLowResolution.CheckEdit, x => x.IsChanged, ViewModel, x => x.MDUseLowResolutionStream.IsChanged);

            // hides unused controls when mode does not enable these fields
            ControlBindings.AddActionBinding(this, ViewModel.UpdateMode, x => x.Value, (c, m) =>
                {
                    // The description and the three visibility changes happen inside one NoRedraw
                    // scope.
                    using (this.NoRedraw())
                    {
                        // The bound value is cast back to a nullable enum, so null can reach
                        // GetModeDescription and the visibility check.
                        var mode = (MotionDetectorUpdateMode?) m.Value;
                        // The description is set for every value, including the ones that hide the
                        // fields.
                        _mode.Description = GetModeDescription(mode);

                        // Fields show only for a concrete mode other than Disabled or Hardware.
                        // For example, None or either Software mode shows them, while Hardware or
                        // null hides them.
                        var visible = mode.HasValue &&
                                      (mode != MotionDetectorUpdateMode.Disabled && mode != MotionDetectorUpdateMode.Hardware);

                        // All three controls share one flag, so they always appear or disappear
                        // together.
                        _timeInterval.Visible = visible;
                        _sensitivityWrapper.Visible = visible;
                        _useLowResolution.Visible = visible;
                    }
                });

            // The whole page is enabled only when the session is not in organization mode; the
            // converter inverts the flag.
            ControlBindings.AddOneWayBinding(this, x => x.Enabled, Globals.CurrentSession, x => x.IsOrganizationMode, x => !x);
        }

        /// <summary>
        /// Disposes components only when disposing is true, then always calls the base
        /// implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout and calls BeginInit on each editor before resources and properties are
        /// applied. It then resumes them all at the end, so layout is calculated once. The two
        /// SetChildIndex calls leave _container at index 0, ahead of Header.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MotionDetector));
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel1 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel2 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel3 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel4 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel5 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel6 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel7 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel8 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel9 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel10 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel11 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            this._sensitivityWrapper = new Garvanex.Controls.UserControls.GarvanexWrapper();
            this._sensitivity = new Garvanex.Controls.Controls.GarvanexTrackBarControl();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._useLowResolution = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            this._timeInterval = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._mode = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
            this.tableLayoutPanel1 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._container = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._sensitivityWrapper.Panel.SuspendLayout();
            this._sensitivityWrapper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sensitivity.Properties)).BeginInit();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._useLowResolution.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeInterval.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mode.LookUpEditProperties)).BeginInit();
            this._container.SuspendLayout();
            this.SuspendLayout();
            // 
            // Header
            // 
            resources.ApplyResources(this.Header, "Header");
            // 
            // _sensitivityWrapper
            // 
            resources.ApplyResources(this._sensitivityWrapper, "_sensitivityWrapper");
            this._sensitivityWrapper.Name = "_sensitivityWrapper";
            // 
            // _sensitivityWrapper.Panel
            // 
            resources.ApplyResources(this._sensitivityWrapper.Panel, "_sensitivityWrapper.Panel");
            this._sensitivityWrapper.Panel.Controls.Add(this._sensitivity);
            this._sensitivityWrapper.Panel.Name = "Panel";
            // 
            // _sensitivity
            // 
            resources.ApplyResources(this._sensitivity, "_sensitivity");
            this._sensitivity.Name = "_sensitivity";
            this._sensitivity.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_sensitivity.Properties.Appearance.BackColor")));
            this._sensitivity.Properties.Appearance.Options.UseBackColor = true;
            this._sensitivity.Properties.AutoSize = false;
            this._sensitivity.Properties.LabelAppearance.Options.UseTextOptions = true;
            this._sensitivity.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(trackBarLabel1, "trackBarLabel1");
            resources.ApplyResources(trackBarLabel2, "trackBarLabel2");
            trackBarLabel2.Value = 10;
            resources.ApplyResources(trackBarLabel3, "trackBarLabel3");
            trackBarLabel3.Value = 20;
            resources.ApplyResources(trackBarLabel4, "trackBarLabel4");
            trackBarLabel4.Value = 30;
            resources.ApplyResources(trackBarLabel5, "trackBarLabel5");
            trackBarLabel5.Value = 40;
            resources.ApplyResources(trackBarLabel6, "trackBarLabel6");
            trackBarLabel6.Value = 50;
            resources.ApplyResources(trackBarLabel7, "trackBarLabel7");
            trackBarLabel7.Value = 60;
            resources.ApplyResources(trackBarLabel8, "trackBarLabel8");
            trackBarLabel8.Value = 70;
            resources.ApplyResources(trackBarLabel9, "trackBarLabel9");
            trackBarLabel9.Value = 80;
            resources.ApplyResources(trackBarLabel10, "trackBarLabel10");
            trackBarLabel10.Value = 90;
            resources.ApplyResources(trackBarLabel11, "trackBarLabel11");
            trackBarLabel11.Value = 100;
            this._sensitivity.Properties.Labels.AddRange(new DevExpress.XtraEditors.Repository.TrackBarLabel[] {
            trackBarLabel1,
            trackBarLabel2,
            trackBarLabel3,
            trackBarLabel4,
            trackBarLabel5,
            trackBarLabel6,
            trackBarLabel7,
            trackBarLabel8,
            trackBarLabel9,
            trackBarLabel10,
            trackBarLabel11});
            this._sensitivity.Properties.LookAndFeel.SkinName = "GARVANEX Default";
            this._sensitivity.Properties.Maximum = 100;
            this._sensitivity.Properties.ShowLabels = true;
            this._sensitivity.Properties.ShowValueToolTip = true;
            this._sensitivity.Properties.TickFrequency = 10;
            this._sensitivity.Properties.UseChangedBackColor = true;
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._sensitivityWrapper, 0, 2);
            this._table.Controls.Add(this._useLowResolution, 0, 3);
            this._table.Controls.Add(this._timeInterval, 0, 1);
            this._table.Controls.Add(this._mode, 0, 0);
            this._table.Name = "_table";
            // 
            // _useLowResolution
            // 
            resources.ApplyResources(this._useLowResolution, "_useLowResolution");
            this._useLowResolution.Checked = false;
            this._useLowResolution.CheckEditProperties.Caption = resources.GetString("_useLowResolution.CheckEditProperties.Caption");
            this._useLowResolution.CheckEditProperties.NullText = resources.GetString("_useLowResolution.CheckEditProperties.NullText");
            this._useLowResolution.CheckEditProperties.UseChangedBackColor = true;
            this._useLowResolution.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-2));
            this._useLowResolution.IsDescriptionVisible = true;
            this._useLowResolution.Name = "_useLowResolution";
            // 
            // _timeInterval
            // 
            resources.ApplyResources(this._timeInterval, "_timeInterval");
            this._timeInterval.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._timeInterval.Name = "_timeInterval";
            this._timeInterval.TextEditProperties.NullText = resources.GetString("_timeInterval.TextEditProperties.NullText");
            this._timeInterval.TextEditProperties.UseChangedBackColor = true;
            // 
            // _mode
            // 
            resources.ApplyResources(this._mode, "_mode");
            this._mode.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._mode.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_mode.LookUpEditProperties.Buttons"))))});
            this._mode.LookUpEditProperties.NullText = resources.GetString("_mode.LookUpEditProperties.NullText");
            this._mode.LookUpEditProperties.UseChangedBackColor = true;
            this._mode.Name = "_mode";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _container
            // 
            this._container.Control = this._table;
            this._container.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            this._container.Controls.Add(this._table);
            resources.ApplyResources(this._container, "_container");
            this._container.Name = "_container";
            this._container.TabStop = false;
            // 
            // MotionDetector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._container);
            this.Name = "MotionDetector";
            this.Controls.SetChildIndex(this.Header, 0);
            this.Controls.SetChildIndex(this._container, 0);
            this._sensitivityWrapper.Panel.ResumeLayout(false);
            this._sensitivityWrapper.Panel.PerformLayout();
            this._sensitivityWrapper.ResumeLayout(false);
            this._sensitivityWrapper.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sensitivity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sensitivity)).EndInit();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._useLowResolution.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeInterval.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mode.LookUpEditProperties)).EndInit();
            this._container.ResumeLayout(false);
            this._container.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
