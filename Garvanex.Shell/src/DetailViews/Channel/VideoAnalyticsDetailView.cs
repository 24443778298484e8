/*
 * Builds the video analytics page and, when a VideoAnalyticsDetailViewModel is attached, binds
 * each control to it. Most editors are two-way bindings. The enabled and visible states follow the
 * engine switch and HasOptions one way, and the model's commands drive the three buttons. The
 * class choice is not bound directly: the view keeps its own ClassRow list, rebuilds it from
 * AvailableClasses and Classes, and writes the ticked rows back to Classes when a row changes.
 * _isFillingClassRows stops the rebuilds themselves from being written back. The controls'
 * captions are also entered in the model's FieldNames under the matching property names.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Video analytics page of a channel: the analytics engine with its detector, object classes
    /// and tuning values, the rules editor, and which metadata the channel takes in. The dialog's
    /// wrapper shows the caption, so the page header is hidden.
    /// </summary>
    public class VideoAnalyticsDetailView : DetailPageView
    {
        private readonly GarvanexCheckBox _engineEnabled;
        private readonly GarvanexLookupEditBox2 _detector;
        private readonly GarvanexSimpleButton _detectorOptions;
        private readonly GarvanexCheckBox _useSubstream;
        private readonly GarvanexWrapper _classesWrapper;
        private readonly GarvanexGridControl _classesGrid;
        private readonly GarvanexGridView _classesGridView;
        private readonly GarvanexTextBox _detectionInterval;
        private readonly GarvanexTextBox _confidenceThreshold;
        private readonly GarvanexTextBox _objectLossTimeout;
        private readonly GarvanexTextBox _objectSimilarityThreshold;
        private readonly GarvanexWrapper _sceneDynamicsWrapper;
        private readonly GarvanexTrackBarControl _sceneDynamics;
        private readonly GarvanexTextBox _maximumObjectWidth;
        private readonly GarvanexTextBox _maximumObjectHeight;
        private readonly GarvanexSimpleButton _selectMaximumSize;
        private readonly GarvanexSimpleButton _configure;
        private readonly GarvanexCheckBox _cameraMetadata;
        private readonly GarvanexCheckBox _externalMetadata;
        private readonly GarvanexCheckBox _externalServiceMetadata;
        private readonly GarvanexLabel _warning;
        /// <summary>
        /// Inner table holding the detector's settings. It is kept as a field so its Enabled and
        /// Visible can be bound as a single unit.
        /// </summary>
        private readonly GarvanexTableLayoutPanel _detectorTable;

        /// <summary>
        /// One row per class the detector offers; ticking a row adds the class to the view model's
        /// choice.
        /// </summary>
        private readonly BindingList<ClassRow> _classRows = new BindingList<ClassRow>();

        /// <summary>
        /// Set while the rows are rebuilt from the view model, so the rebuild is not written back.
        /// </summary>
        private bool _isFillingClassRows;

        public VideoAnalyticsDetailView()
        {
            Name = "VideoAnalyticsDetailView";
            IsHeaderVisible = false;
            ViewModelType = typeof(VideoAnalyticsDetailViewModel);

            _engineEnabled = new GarvanexCheckBox { Name = "_engineEnabled", Caption = Resources.VideoAnalyticsDetailView_EngineEnabled };
            _detector = new GarvanexLookupEditBox2 { Name = "_detector", Caption = Resources.VideoAnalyticsDetailView_Detector };
            _detector.LookUpEdit.Properties.DefaultUi();
            _detector.LookUpEdit.Properties.FormatForLookupEntry();
            _detectorOptions = new GarvanexSimpleButton { Name = "_detectorOptions", Text = Resources.VideoAnalyticsDetailView_DetectorOptions, AutoSize = true };
            _useSubstream = new GarvanexCheckBox { Name = "_useSubstream", Caption = Resources.VideoAnalyticsDetailView_UseSubstream };

            _classesGrid = new GarvanexGridControl { Name = "_classesGrid", Dock = DockStyle.Fill };
            _classesGridView = new GarvanexGridView { Name = "_classesGridView", GridControl = _classesGrid };
            _classesGrid.MainView = _classesGridView;
            _classesGrid.ViewCollection.Add(_classesGridView);
            _classesGridView.DefaultUi().SingleSelect();
            new GridViewBinder(_classesGridView)
                .AddColumn(c => c.NewColumn<ClassRow, string>(Resources.VideoAnalyticsDetailView_Class_Column, 250, x => x.Title)
                    .Do(x => x.GridColumn.OptionsColumn.AllowEdit = false))
                .AddColumn(c => c.NewColumn<ClassRow, bool>(Resources.VideoAnalyticsDetailView_Selected_Column, 80, x => x.IsSelected));
            // Editing is switched on for the whole grid so the IsSelected column can be ticked,
            // while the Title column stays read-only through its own column option.
            _classesGridView.OptionsBehavior.Editable = true;
            // The grid shows _classRows itself, so every clear and add in FillClassRows appears in
            // the grid.
            _classesGrid.DataSource = _classRows;
            _classesWrapper = new GarvanexWrapper { Name = "_classesWrapper", Caption = Resources.VideoAnalyticsDetailView_Classes, Height = 180 };
            _classesWrapper.Panel.Controls.Add(_classesGrid);
            // Hooked once for the life of the view; the handler ignores every change except an
            // edited row.
            _classRows.ListChanged += ClassRows_ListChanged;

            _detectionInterval = new GarvanexTextBox { Name = "_detectionInterval", Caption = Resources.VideoAnalyticsDetailView_DetectionInterval };
            _confidenceThreshold = new GarvanexTextBox { Name = "_confidenceThreshold", Caption = Resources.VideoAnalyticsDetailView_ConfidenceThreshold };
            _objectLossTimeout = new GarvanexTextBox { Name = "_objectLossTimeout", Caption = Resources.VideoAnalyticsDetailView_ObjectLossTimeout };
            _objectSimilarityThreshold = new GarvanexTextBox { Name = "_objectSimilarityThreshold", Caption = Resources.VideoAnalyticsDetailView_ObjectSimilarityThreshold };

            // The view model keeps scene dynamics as a step from 1 (slow scene) to 7 (fast scene).
            _sceneDynamics = new GarvanexTrackBarControl { Name = "_sceneDynamics", Dock = DockStyle.Top };
            _sceneDynamics.Properties.Minimum = 1;
            _sceneDynamics.Properties.Maximum = 7;
            // One tick per step, giving seven ticks across the range.
            _sceneDynamics.Properties.TickFrequency = 1;
            _sceneDynamicsWrapper = new GarvanexWrapper { Name = "_sceneDynamicsWrapper", Caption = Resources.VideoAnalyticsDetailView_SceneDynamics, Height = 70 };
            _sceneDynamicsWrapper.Panel.Controls.Add(_sceneDynamics);

            _maximumObjectWidth = new GarvanexTextBox { Name = "_maximumObjectWidth", Caption = Resources.VideoAnalyticsDetailView_MaximumObjectWidth };
            _maximumObjectHeight = new GarvanexTextBox { Name = "_maximumObjectHeight", Caption = Resources.VideoAnalyticsDetailView_MaximumObjectHeight };
            _selectMaximumSize = new GarvanexSimpleButton { Name = "_selectMaximumSize", Text = Resources.VideoAnalyticsDetailView_SelectMaximumSize, AutoSize = true };

            _configure = new GarvanexSimpleButton { Name = "_configure", Text = Resources.VideoAnalyticsDetailView_Configure, AutoSize = true };
            _cameraMetadata = new GarvanexCheckBox { Name = "_cameraMetadata", Caption = Resources.VideoAnalyticsDetailView_CameraMetadata };
            _externalMetadata = new GarvanexCheckBox { Name = "_externalMetadata", Caption = Resources.VideoAnalyticsDetailView_ExternalMetadata };
            _externalServiceMetadata = new GarvanexCheckBox { Name = "_externalServiceMetadata", Caption = Resources.VideoAnalyticsDetailView_ExternalServiceMetadata };
            _warning = new GarvanexLabel { Name = "_warning", AutoSize = true };

            // The detector's own settings sit in one table, shown while the detector's options are
            // known.
            _detectorTable = NewTable("_detectorTable", _classesWrapper, _detectionInterval, _confidenceThreshold, _objectLossTimeout,
                _objectSimilarityThreshold, _sceneDynamicsWrapper, _maximumObjectWidth, _maximumObjectHeight, _selectMaximumSize);

            // The warning comes first, and _detectorTable sits as a single row between the
            // substream switch and the configure button.
            Panel.Controls.Add(NewTable("_table", _warning, _engineEnabled, _detector, _detectorOptions, _useSubstream, _detectorTable,
                _configure, _cameraMetadata, _externalMetadata, _externalServiceMetadata));

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        /// <summary>
        /// Creates a single-column, auto-sized table docked to the top and adds the controls in
        /// argument order. Each control's Dock is overwritten with Top.
        /// </summary>
        private static GarvanexTableLayoutPanel NewTable(string name, params Control[] controls)
        {
            var table = new GarvanexTableLayoutPanel { Name = name, Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            foreach (var control in controls)
            {
                control.Dock = DockStyle.Top;
                table.Controls.Add(control);
            }
            return table;
        }

        /// <summary>
        /// A cast of ViewModel: it is null when no view model is set and throws
        /// InvalidCastException when a view model of another type is set.
        /// </summary>
        private VideoAnalyticsDetailViewModel Model => (VideoAnalyticsDetailViewModel)ViewModel;

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = Model;

            // The lookup's entries come from the model's Detectors, while its selected value is
            // bound separately to Detector.
            _detector.LookUpEdit.Properties.BindLookupEditSource(model.Detectors);

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
            // The check boxes pass OnPropertyChanged so each tick reaches the model at once. The
            // text boxes below pass no update mode and use the binding's default.
            ControlBindings.AddBinding(_engineEnabled.CheckEdit, x => x.EditValue, model, x => x.IsVideoAnalyticsEngineEnabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_detector.LookUpEdit, x => x.EditValue, model, x => x.Detector, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddCommandBinding(_detectorOptions, model.EditDetectorOptionsCommand, BindingOptions.UpdateOnEnabled);
            ControlBindings.AddBinding(_useSubstream.CheckEdit, x => x.EditValue, model, x => x.UseSubstream, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_detectionInterval.TextEdit, x => x.EditValue, model, x => x.DetectionInterval);
            ControlBindings.AddBinding(_confidenceThreshold.TextEdit, x => x.EditValue, model, x => x.ConfidenceThreshold);
            ControlBindings.AddBinding(_objectLossTimeout.TextEdit, x => x.EditValue, model, x => x.ObjectLossTimeout);
            ControlBindings.AddBinding(_objectSimilarityThreshold.TextEdit, x => x.EditValue, model, x => x.ObjectSimilarityThreshold);
            // An unset value shows the middle step.
            ControlBindings.AddBinding(_sceneDynamics, x => x.EditValue, model, x => x.SceneDynamics,
                value => (object)(value ?? 4), value => value == null ? (int?)null : Convert.ToInt32(value), DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_maximumObjectWidth.TextEdit, x => x.EditValue, model, x => x.MaximumObjectWidth);
            ControlBindings.AddBinding(_maximumObjectHeight.TextEdit, x => x.EditValue, model, x => x.MaximumObjectHeight);
            ControlBindings.AddCommandBinding(_selectMaximumSize, model.SelectMaximumSizeCommand, BindingOptions.UpdateOnEnabled);
            ControlBindings.AddCommandBinding(_configure, model.ConfigureCommand, BindingOptions.UpdateOnEnabled);
            ControlBindings.AddBinding(_cameraMetadata.CheckEdit, x => x.EditValue, model, x => x.IsCameraMetadataEnabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_externalMetadata.CheckEdit, x => x.EditValue, model, x => x.IsExtenalMetadataEnabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_externalServiceMetadata.CheckEdit, x => x.EditValue, model, x => x.IsExternalServiceMetadataEnabled, DataSourceUpdateMode.OnPropertyChanged);

            // The detector and its settings apply only while the engine is on.
            ControlBindings.AddOneWayBinding(_detector, x => x.Enabled, model, x => x.IsVideoAnalyticsEngineEnabled);
            ControlBindings.AddOneWayBinding(_useSubstream, x => x.Enabled, model, x => x.IsVideoAnalyticsEngineEnabled);
            ControlBindings.AddOneWayBinding(_detectorTable, x => x.Enabled, model, x => x.IsVideoAnalyticsEngineEnabled);
            // Visible follows HasOptions while Enabled follows the engine switch, so the
            // detector's settings can be shown and still be disabled.
            ControlBindings.AddOneWayBinding(_detectorTable, x => x.Visible, model, x => x.HasOptions);
            ControlBindings.AddOneWayBinding(_warning, x => x.Text, model, x => x.Warning);
            // The label is hidden whenever Warning is null or empty; its text follows Warning
            // through the previous binding.
            ControlBindings.AddOneWayBinding(_warning, x => x.Visible, model, x => x.Warning, x => !string.IsNullOrEmpty(x));

            // The rows follow both the classes the detector offers and the classes chosen.
            ControlBindings.AddActionBinding(this, model, x => x.Classes, (view, m) => FillClassRows());
            // The rows are rebuilt each time the offered classes change. This handler is removed
            // again on unbinding.
            model.AvailableClasses.ListChanged += AvailableClasses_ListChanged;

            // Maps each property name to the caption shown next to its editor.
            model.FieldNames[nameof(VideoAnalyticsDetailViewModel.Detector)] = _detector.Caption;
            model.FieldNames[nameof(VideoAnalyticsDetailViewModel.Classes)] = _classesWrapper.Caption;
            model.FieldNames[nameof(VideoAnalyticsDetailViewModel.DetectionInterval)] = _detectionInterval.Caption;
            model.FieldNames[nameof(VideoAnalyticsDetailViewModel.ObjectLossTimeout)] = _objectLossTimeout.Caption;
            model.FieldNames[nameof(VideoAnalyticsDetailViewModel.MaximumObjectWidth)] = _maximumObjectWidth.Caption;
            model.FieldNames[nameof(VideoAnalyticsDetailViewModel.MaximumObjectHeight)] = _maximumObjectHeight.Caption;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            // Reads Model, so the view model must still be attached when this runs. Removing the
            // handler stops the old model's list from rebuilding this view's rows, and clearing
            // the rows drops the old model's items.
            Model.AvailableClasses.ListChanged -= AvailableClasses_ListChanged;
            _classRows.Clear();
        }

        private void AvailableClasses_ListChanged(object sender, ListChangedEventArgs e)
        {
            FillClassRows();
        }

        /// <summary>
        /// Rebuilds one row per available class in the model's order and ticks the rows found in
        /// Classes. A null Classes counts as nothing chosen. For example, available classes A, B
        /// and C with Classes holding only B give three rows with only B ticked.
        /// </summary>
        private void FillClassRows()
        {
            var model = Model;
            // With no view model set, the rows are left unchanged.
            if (model == null)
                return;

            // The flag is reset in finally, so an exception during the rebuild cannot leave tick
            // write-back blocked.
            _isFillingClassRows = true;
            try
            {
                // The match uses LINQ Contains on the chosen array, which relies on the items'
                // default equality.
                var chosen = model.Classes ?? new TokenItem[0];
                _classRows.Clear();
                foreach (var item in model.AvailableClasses)
                    _classRows.Add(new ClassRow(item) { IsSelected = chosen.Contains(item) });
            }
            finally
            {
                _isFillingClassRows = false;
            }
        }

        /// <summary>
        /// Clear and Add raise list events of other kinds, which are ignored. Only ItemChanged,
        /// raised when a row reports a changed property such as its tick, is written back.
        /// </summary>
        private void ClassRows_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only a tick in a row is written back; the rebuild itself is not.
            if (_isFillingClassRows || e.ListChangedType != ListChangedType.ItemChanged || Model == null)
                return;

            // Replaces the whole choice with a new array of every ticked row in row order.
            // Unticking the last row gives an empty array, not null.
            Model.Classes = _classRows.Where(x => x.IsSelected).Select(x => x.Item).ToArray();
        }

        /// <summary>
        /// A class the detector offers and whether it is chosen.
        /// </summary>
        private sealed class ClassRow : PropertyChangedNotifier
        {
            private bool _isSelected;

            public ClassRow(TokenItem item)
            {
                Item = item;
            }

            public TokenItem Item { get; }

            /// <summary>
            /// Read through Item on every access rather than copied at construction.
            /// </summary>
            public string Title => Item.Title;

            public bool IsSelected
            {
                get => _isSelected;
                set => SetProperty(ref _isSelected, value);
            }
        }
    }
}
