/*
 * Builds eight captioned lookups in a one-column table, one per encoder setting, and binds each to
 * a StreamConfigurationViewModel property together with that model's list of choices.
 * InitializeComponent creates the controls. The constructor then gives every lookup the shared
 * look and maps an empty value to null, shown as the default caption. On binding, Bind<T> wires
 * each lookup in three steps: its list, a two-way value binding that updates the model on every
 * pick, and an Enabled binding to the model's IsEditable.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Encoder settings of one stream of an ONVIF channel, each chosen from the device's options;
    /// an empty choice keeps the device's own setting.
    /// </summary>
    public class StreamConfigurationView : GarvanexXtraView
    {
        private IContainer components;
        private GarvanexTableLayoutPanel _table;
        private GarvanexLookupEditBox2 _profile;
        private GarvanexLookupEditBox2 _encoding;
        private GarvanexLookupEditBox2 _resolution;
        private GarvanexLookupEditBox2 _frameRate;
        private GarvanexLookupEditBox2 _bitrate;
        private GarvanexLookupEditBox2 _bitrateMode;
        private GarvanexLookupEditBox2 _quality;
        private GarvanexLookupEditBox2 _govLength;

        public StreamConfigurationView()
        {
            // This must run first: the loop below reads the lookup fields that InitializeComponent
            // assigns, and they are null before it.
            InitializeComponent();

            ViewModelType = typeof(StreamConfigurationViewModel);
            ViewModelBinding += OnViewModelBinding;

            foreach (var lookup in new[] { _profile, _encoding, _resolution, _frameRate, _bitrate, _bitrateMode, _quality, _govLength })
            {
                lookup.LookUpEdit.Properties.DefaultUi();
                lookup.LookUpEdit.Properties.FormatForLookupEntry();
                // A cleared lookup gives the model null, and a null value shows the
                // StreamConfigurationView_Default text.
                lookup.LookUpEdit.Properties.EmptyValue = null;
                lookup.LookUpEdit.Properties.EmptyText = Resources.StreamConfigurationView_Default;
            }
        }

        /// <summary>
        /// Any view model other than StreamConfigurationViewModel throws InvalidCastException here.
        /// </summary>
        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (StreamConfigurationViewModel)ViewModel;

            Bind(_profile, viewModel.Profiles, viewModel, x => x.Profile);
            Bind(_encoding, viewModel.Encodings, viewModel, x => x.Encoding);
            Bind(_resolution, viewModel.Resolutions, viewModel, x => x.Resolution);
            Bind(_frameRate, viewModel.FrameRates, viewModel, x => x.FrameRate);
            Bind(_bitrate, viewModel.Bitrates, viewModel, x => x.Bitrate);
            Bind(_bitrateMode, viewModel.BitrateModes, viewModel, x => x.BitrateMode);
            Bind(_quality, viewModel.Qualities, viewModel, x => x.Quality);
            Bind(_govLength, viewModel.GovLengths, viewModel, x => x.GovLength);

            viewModel.FieldNames[nameof(StreamConfigurationViewModel.Profile)] = _profile.Caption;
        }

        private void Bind<T>(GarvanexLookupEditBox2 lookup, BindingList<Garvanex.Infrastructure.Utililities.ILookupEntry> entries,
            StreamConfigurationViewModel viewModel, System.Linq.Expressions.Expression<Func<StreamConfigurationViewModel, T>> property)
        {
            lookup.LookUpEdit.Properties.DataSource = entries;
            ControlBindings.AddBinding(lookup.LookUpEdit, x => x.EditValue, viewModel, property, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddOneWayBinding(lookup.LookUpEdit, x => x.Enabled, viewModel, x => x.IsEditable);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Every lookup is docked to the top, so each one fills the width of its table cell.
        /// </summary>
        private static GarvanexLookupEditBox2 CreateLookup(string name, string caption)
        {
            return new GarvanexLookupEditBox2 { Name = name, Caption = caption, Dock = DockStyle.Top };
        }

        /// <summary>
        /// Creates the lookups and adds them to table rows 0 to 7 in display order. Layout is
        /// suspended while the table is filled, so it is laid out once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            _table = new GarvanexTableLayoutPanel();
            _profile = CreateLookup("_profile", Resources.StreamConfigurationView_Profile_Caption);
            _encoding = CreateLookup("_encoding", Resources.StreamConfigurationView_Encoding_Caption);
            _resolution = CreateLookup("_resolution", Resources.StreamConfigurationView_Resolution_Caption);
            _frameRate = CreateLookup("_frameRate", Resources.StreamConfigurationView_FrameRate_Caption);
            _bitrate = CreateLookup("_bitrate", Resources.StreamConfigurationView_Bitrate_Caption);
            _bitrateMode = CreateLookup("_bitrateMode", Resources.StreamConfigurationView_BitrateMode_Caption);
            _quality = CreateLookup("_quality", Resources.StreamConfigurationView_Quality_Caption);
            _govLength = CreateLookup("_govLength", Resources.StreamConfigurationView_GovLength_Caption);
            _table.SuspendLayout();
            SuspendLayout();
            // 
            // _table
            // 
            _table.AutoSize = true;
            _table.ColumnCount = 1;
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _table.Controls.Add(_profile, 0, 0);
            _table.Controls.Add(_encoding, 0, 1);
            _table.Controls.Add(_resolution, 0, 2);
            _table.Controls.Add(_frameRate, 0, 3);
            _table.Controls.Add(_bitrate, 0, 4);
            _table.Controls.Add(_bitrateMode, 0, 5);
            _table.Controls.Add(_quality, 0, 6);
            _table.Controls.Add(_govLength, 0, 7);
            _table.Dock = DockStyle.Top;
            _table.Name = "_table";
            _table.RowCount = 8;
            // 
            // StreamConfigurationView
            // 
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_table);
            Name = "StreamConfigurationView";
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
