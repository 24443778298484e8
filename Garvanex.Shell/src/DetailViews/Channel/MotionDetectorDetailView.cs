/*
 * The controls are built once in the constructor and stacked top-down in a one-column table inside
 * the page panel. Each binding to MotionDetectorDetailViewModel wires them two-way and ties the
 * visibility of the last three to the model's AreServerSettingsVisible. Mode, sensitivity and the
 * stream check box push each change into the model at once; the interval uses AddBinding's default
 * update mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Motion detector page of a channel: the mode, and while the server detects motion the least
    /// frame interval, the sensitivity and the stream. The dialog's wrapper shows the caption, so
    /// the page header is hidden.
    /// </summary>
    public class MotionDetectorDetailView : DetailPageView
    {
        private readonly GarvanexLookupEditBox2 _mode;
        private readonly GarvanexTextBox _timeInterval;
        private readonly GarvanexWrapper _sensitivityWrapper;
        private readonly GarvanexTrackBarControl _sensitivity;
        private readonly GarvanexCheckBox _useLowResolution;

        public MotionDetectorDetailView()
        {
            Name = "MotionDetectorDetailView";
            IsHeaderVisible = false;
            ViewModelType = typeof(MotionDetectorDetailViewModel);

            _mode = new GarvanexLookupEditBox2 { Name = "_mode", Caption = Resources.MotionDetectorDetailView_Mode };
            _mode.LookUpEdit.Properties.DefaultUi();
            _mode.LookUpEdit.Properties.FormatForLookupEntry();
            // One LookupEntry per MotionDetectorModes value, in the order EnumHelpers returns
            // them, each labelled by the enum display-name formatter.
            _mode.LookUpEdit.Properties.DataSource = new BindingList<ILookupEntry>(EnumHelpers.GetEnumValues<MotionDetectorModes>()
                .Select(x => (ILookupEntry)new LookupEntry<MotionDetectorModes>(x, x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)))
                .ToList());

            _timeInterval = new GarvanexTextBox { Name = "_timeInterval", Caption = Resources.MotionDetectorDetailView_MinimalFrameInterval };

            // Sensitivity is a percentage.
            _sensitivity = new GarvanexTrackBarControl { Name = "_sensitivity", Dock = DockStyle.Top };
            _sensitivity.Properties.Minimum = 0;
            _sensitivity.Properties.Maximum = 100;
            // With a 0 to 100 range and a tick every 10, the bar shows 11 ticks: 0, 10, 20 and so
            // on up to 100.
            _sensitivity.Properties.TickFrequency = 10;
            _sensitivity.Properties.ShowLabels = true;
            // The wrapper carries the caption for the track bar, and it is the wrapper's caption
            // that is later recorded in FieldNames for Sensitivity.
            _sensitivityWrapper = new GarvanexWrapper { Name = "_sensitivityWrapper", Caption = Resources.MotionDetectorDetailView_Sensitivity, Height = 70 };
            _sensitivityWrapper.Panel.Controls.Add(_sensitivity);

            _useLowResolution = new GarvanexCheckBox { Name = "_useLowResolution", Caption = Resources.MotionDetectorDetailView_UseLowResolutionStream };

            var table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            // The table places controls one per row in the order they are added, so the page reads
            // mode, interval, sensitivity, stream from the top.
            foreach (Control control in new Control[] { _mode, _timeInterval, _sensitivityWrapper, _useLowResolution })
            {
                control.Dock = DockStyle.Top;
                table.Controls.Add(control);
            }
            Panel.Controls.Add(table);

            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (MotionDetectorDetailViewModel)ViewModel;

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
            // OnPropertyChanged writes each new pick to the model's Mode as soon as it is made,
            // rather than later in the edit.
            ControlBindings.AddBinding(_mode.LookUpEdit, x => x.EditValue, model, x => x.Mode, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_timeInterval.TextEdit, x => x.EditValue, model, x => x.MinimalFrameInterval);
            ControlBindings.AddBinding(_sensitivity, x => x.EditValue, model, x => x.Sensitivity, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_useLowResolution.CheckEdit, x => x.EditValue, model, x => x.UseLowResolutionStream, DataSourceUpdateMode.OnPropertyChanged);

            // The interval, sensitivity and stream show only while the server detects motion.
            ControlBindings.AddOneWayBinding(_timeInterval, x => x.Visible, model, x => x.AreServerSettingsVisible);
            ControlBindings.AddOneWayBinding(_sensitivityWrapper, x => x.Visible, model, x => x.AreServerSettingsVisible);
            ControlBindings.AddOneWayBinding(_useLowResolution, x => x.Visible, model, x => x.AreServerSettingsVisible);

            // Records the captions under the property names; the sensitivity entry takes the
            // wrapper's caption because that is where the caption lives.
            model.FieldNames[nameof(MotionDetectorDetailViewModel.MinimalFrameInterval)] = _timeInterval.Caption;
            model.FieldNames[nameof(MotionDetectorDetailViewModel.Sensitivity)] = _sensitivityWrapper.Caption;
        }
    }
}
