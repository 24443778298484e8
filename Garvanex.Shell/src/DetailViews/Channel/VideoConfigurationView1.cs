/*
 * Shows a detail page of video encoding settings in two columns of lookup editors, one for a main
 * stream and one for a substream, bound to a VideoConfigurationMapViewModel. The constructor
 * builds the controls, names the view-model type and subscribes to the binding event. It then sets
 * up the eight main-stream editors so an empty value shows "Default" and a value outside the list
 * is shown through the matching formatter. When binding happens, the header text follows the
 * model's Title and an error manager is registered for the model.
 */
namespace Garvanex.Shell.Views.DetailViews.Channel
{
    using Garvanex.Controls.Controls;
    using Garvanex.Controls.Editors;
    using Garvanex.Controls.Helpers;
    using Garvanex.Controls.Layouts;
    using Garvanex.Controls.UserControls;
    using Garvanex.Infrastructure.Tools.Formatters;
    using Garvanex.Infrastructure.Utililities;
    using DevExpress.Utils;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using VMSManagedDevices.Serialization.Data;

    public class VideoConfigurationView1 : DetailPageView
    {
        /// <summary>
        /// Each formatter maps null to "Default", the same text the editors show when empty, so a
        /// cleared value and an unset value look the same. N0 drops decimals, so 2048 becomes
        /// "2,048 kbps" under a culture that uses comma separators.
        /// </summary>
        private readonly IFormatter _bitrateFormatter = new DelegateFormatter<int?>(x => ((x == null) ? "Default" : string.Format("{0:N0} kbps", x)));
        private readonly IFormatter _bitrateModeFormatter = new DelegateFormatter<BitrateMode?>(x => ((x == null) ? "Default" : Conversion.FormatWith(x.Value, Globals.Formatters.EnumDisplayNameFormatter, null)));
        private readonly IFormatter _encodingFormatter = new DelegateFormatter<VideoEncoding?>(x => ((x == null) ? "Default" : Conversion.FormatWith(x.Value, Globals.Formatters.EnumDisplayNameFormatter, null)));
        /// <summary>
        /// N0 rounds, so a frame rate of 29.97 shows as "30 fps".
        /// </summary>
        private readonly IFormatter _framerateFormatter = new DelegateFormatter<float?>(x => ((x == null) ? "Default" : string.Format("{0:N0} fps", x)));
        private readonly IFormatter _govLengthFormatter = new DelegateFormatter<int?>(x => ((x == null) ? "Default" : string.Format("{0:N0}", x)));
        /// <summary>
        /// The stored value is scaled by ten before display: 0.5 becomes 5 and shows as "5".
        /// </summary>
        private readonly IFormatter _qualityFormatter = new DelegateFormatter<float?>(x => ((x == null) ? "Default" : string.Format("{0:N0}", 10f * x)));
        /// <summary>
        /// Turns the device resolution into a System.Windows.Size so the shared resolution
        /// formatter can render it.
        /// </summary>
        private readonly IFormatter _resolutionFormatter = new DelegateFormatter<VMSManagedDevices.Serialization.Data.Resolution?>(delegate (VMSManagedDevices.Serialization.Data.Resolution? x) {
            if (x != null)
            {
                VMSManagedDevices.Serialization.Data.Resolution? nullable1 = x;
                return Conversion.FormatWith(new System.Windows.Size(nullable1.Value.Width, nullable1.Value.Height), Globals.Formatters.ResolutionFormatter, null);
            }
            return "Default";
        });
        private IContainer components;
        private GarvanexTableLayoutPanel _table;
        private GarvanexTableLayoutPanel garvanexTableLayoutPanel1;
        private GarvanexLookupEditBox2 _profile;
        private GarvanexLookupEditBox2 _framerate;
        private GarvanexLookupEditBox2 _bitrate;
        private GarvanexLookupEditBox2 _bitrateMode;
        private GarvanexLookupEditBox2 _quality;
        private GarvanexLookupEditBox2 _govLength;
        private GarvanexLookupEditBox2 _resolution;
        private GarvanexLookupEditBox2 _encoding;
        private GarvanexHeading2 garvanexHeading21;
        private GarvanexScrollableControl _container;
        private GarvanexTableLayoutPanel garvanexTableLayoutPanel2;
        private GarvanexLookupEditBox2 _substreamProfile;
        private GarvanexLookupEditBox2 _substreamFrameRate;
        private GarvanexLookupEditBox2 _substreamBitrate;
        private GarvanexLookupEditBox2 _substreamBitrateMode;
        private GarvanexLookupEditBox2 _substreamQuality;
        private GarvanexLookupEditBox2 _substreamGovLenngth;
        private GarvanexLookupEditBox2 _substreamResolution;
        private GarvanexLookupEditBox2 _substreamEncoding;
        private GarvanexHeading2 garvanexHeading22;
        private GarvanexLine garvanexLine1;
        private GarvanexLine garvanexLine2;
        private GarvanexLine garvanexLine3;
        private GarvanexTableLayoutPanel garvanexTableLayoutPanel3;
        private GarvanexLine garvanexLine4;

        /// <summary>
        /// InitializeComponent must run first because it creates the editors that the calls below
        /// configure.
        /// </summary>
        public VideoConfigurationView1()
        {
            this.InitializeComponent();
            base.ViewModelType = typeof(VideoConfigurationMapViewModel);
            base.ViewModelBinding += new EventHandler(this.DataSourceConfigurationView_ViewModelBinding);
            // Only the main-stream editors get this setup; the substream editors keep the settings
            // from InitializeComponent.
            this.ConfigureLookup(this._encoding);
            this.ConfigureLookup(this._profile);
            this.ConfigureLookup(this._resolution);
            this.ConfigureLookup(this._quality);
            this.ConfigureLookup(this._govLength);
            this.ConfigureLookup(this._bitrateMode);
            this.ConfigureLookup(this._bitrate);
            this.ConfigureLookup(this._framerate);
            // When an editor's value is not among its list items, these handlers produce its
            // display text. For example, a bitrate of 1500 that is not in the list still shows as
            // "1,500 kbps" rather than blank text.
            this._encoding.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = Conversion.FormatWith(args.Value, this._encodingFormatter, null);
            this._resolution.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = Conversion.FormatWith(args.Value, this._resolutionFormatter, null);
            this._quality.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = Conversion.FormatWith(args.Value, this._qualityFormatter, null);
            this._govLength.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = Conversion.FormatWith(args.Value, this._govLengthFormatter, null);
            this._bitrateMode.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = Conversion.FormatWith(args.Value, this._bitrateModeFormatter, null);
            this._bitrate.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = Conversion.FormatWith(args.Value, this._bitrateFormatter, null);
            this._framerate.LookUpEdit.Properties.NotInList += (o, args) => args.DisplayText = Conversion.FormatWith(args.Value, this._framerateFormatter, null);
        }

        /// <summary>
        /// Sets the editor so a null value is treated as empty and shown as "Default", which
        /// matches the formatters' text for null. The NotInList handlers attached in the
        /// constructor supply text for any other value that is not in the list.
        /// </summary>
        private void ConfigureLookup(GarvanexLookupEditBox2 lookupEditBox2)
        {
            LookupHelpers.DefaultUi(lookupEditBox2.LookUpEdit.Properties);
            LookupHelpers.FormatForLookupEntry(lookupEditBox2.LookUpEdit.Properties);
            lookupEditBox2.LookUpEdit.Properties.HandleEmptyText = true;
            lookupEditBox2.LookUpEdit.Properties.HandleNotInList = true;
            lookupEditBox2.LookUpEdit.Properties.AllowNullInput = DefaultBoolean.True;
            lookupEditBox2.LookUpEdit.Properties.EmptyValue = null;
            lookupEditBox2.LookUpEdit.Properties.EmptyText = "Default";
        }

        /// <summary>
        /// Runs once the view model is attached. The cast assumes the model is a
        /// VideoConfigurationMapViewModel, as set through ViewModelType in the constructor.
        /// </summary>
        private void DataSourceConfigurationView_ViewModelBinding(object sender, EventArgs e)
        {
            VideoConfigurationMapViewModel viewModel = (VideoConfigurationMapViewModel) base.ViewModel;
            // One-way binding: the header follows Title, and edits to the header never reach the
            // model.
            base.ControlBindings.AddOneWayBinding<GarvanexViewHeaderControl, string, VideoConfigurationMapViewModel, string>(Header, x => x.Text, viewModel, x => x.Title, null);
            base.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = base.ViewModel });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the main-stream panel in column 0 and the substream panel in column 2 of _table,
        /// with a vertical line in column 1 spanning three rows between them. Each panel stacks
        /// eight editors in rows 0 to 7. Layout is suspended and editor properties are wrapped in
        /// BeginInit and EndInit so all settings take effect together. _container scrolls _table,
        /// which is docked to the top.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VideoConfigurationView));
            this._table = new GarvanexTableLayoutPanel();
            this.garvanexTableLayoutPanel2 = new GarvanexTableLayoutPanel();
            this._substreamProfile = new GarvanexLookupEditBox2();
            this._substreamFrameRate = new GarvanexLookupEditBox2();
            this._substreamBitrate = new GarvanexLookupEditBox2();
            this._substreamBitrateMode = new GarvanexLookupEditBox2();
            this._substreamQuality = new GarvanexLookupEditBox2();
            this._substreamGovLenngth = new GarvanexLookupEditBox2();
            this._substreamResolution = new GarvanexLookupEditBox2();
            this._substreamEncoding = new GarvanexLookupEditBox2();
            this.garvanexHeading22 = new GarvanexHeading2();
            this.garvanexTableLayoutPanel1 = new GarvanexTableLayoutPanel();
            this._profile = new GarvanexLookupEditBox2();
            this._framerate = new GarvanexLookupEditBox2();
            this._bitrate = new GarvanexLookupEditBox2();
            this._bitrateMode = new GarvanexLookupEditBox2();
            this._quality = new GarvanexLookupEditBox2();
            this._govLength = new GarvanexLookupEditBox2();
            this._resolution = new GarvanexLookupEditBox2();
            this._encoding = new GarvanexLookupEditBox2();
            this.garvanexHeading21 = new GarvanexHeading2();
            this.garvanexLine1 = new GarvanexLine();
            this.garvanexLine2 = new GarvanexLine();
            this.garvanexLine3 = new GarvanexLine();
            this._container = new GarvanexScrollableControl();
            this.garvanexTableLayoutPanel3 = new GarvanexTableLayoutPanel();
            this.garvanexLine4 = new GarvanexLine();
            this._table.SuspendLayout();
            this.garvanexTableLayoutPanel2.SuspendLayout();
            this._substreamProfile.LookUpEditProperties.BeginInit();
            this._substreamFrameRate.LookUpEditProperties.BeginInit();
            this._substreamBitrate.LookUpEditProperties.BeginInit();
            this._substreamBitrateMode.LookUpEditProperties.BeginInit();
            this._substreamQuality.LookUpEditProperties.BeginInit();
            this._substreamGovLenngth.LookUpEditProperties.BeginInit();
            this._substreamResolution.LookUpEditProperties.BeginInit();
            this._substreamEncoding.LookUpEditProperties.BeginInit();
            this.garvanexTableLayoutPanel1.SuspendLayout();
            this._profile.LookUpEditProperties.BeginInit();
            this._framerate.LookUpEditProperties.BeginInit();
            this._bitrate.LookUpEditProperties.BeginInit();
            this._bitrateMode.LookUpEditProperties.BeginInit();
            this._quality.LookUpEditProperties.BeginInit();
            this._govLength.LookUpEditProperties.BeginInit();
            this._resolution.LookUpEditProperties.BeginInit();
            this._encoding.LookUpEditProperties.BeginInit();
            this._container.SuspendLayout();
            this.garvanexTableLayoutPanel3.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.Header, "Header");
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this.garvanexTableLayoutPanel2, 2, 2);
            this._table.Controls.Add(this.garvanexHeading22, 2, 0);
            this._table.Controls.Add(this.garvanexTableLayoutPanel1, 0, 2);
            this._table.Controls.Add(this.garvanexHeading21, 0, 0);
            this._table.Controls.Add(this.garvanexLine1, 1, 0);
            this._table.Controls.Add(this.garvanexLine2, 0, 1);
            this._table.Controls.Add(this.garvanexLine3, 2, 1);
            this._table.Name = "_table";
            resources.ApplyResources(this.garvanexTableLayoutPanel2, "garvanexTableLayoutPanel2");
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamProfile, 0, 0);
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamFrameRate, 0, 3);
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamBitrate, 0, 7);
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamBitrateMode, 0, 6);
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamQuality, 0, 5);
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamGovLenngth, 0, 4);
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamResolution, 0, 2);
            this.garvanexTableLayoutPanel2.Controls.Add(this._substreamEncoding, 0, 1);
            this.garvanexTableLayoutPanel2.Name = "garvanexTableLayoutPanel2";
            resources.ApplyResources(this._substreamProfile, "_substreamProfile");
            this._substreamProfile.EditMaximumSize = new Size(380, 0);
            this._substreamProfile.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamProfile.LookUpEditProperties.AutoHeight");
            this._substreamProfile.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamProfile.LookUpEditProperties.Buttons")) });
            this._substreamProfile.Name = "_substreamProfile";
            resources.ApplyResources(this._substreamFrameRate, "_substreamFrameRate");
            this._substreamFrameRate.EditMaximumSize = new Size(380, 0);
            this._substreamFrameRate.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamFrameRate.LookUpEditProperties.AutoHeight");
            this._substreamFrameRate.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamFrameRate.LookUpEditProperties.Buttons")) });
            this._substreamFrameRate.Name = "_substreamFrameRate";
            resources.ApplyResources(this._substreamBitrate, "_substreamBitrate");
            this._substreamBitrate.EditMaximumSize = new Size(380, 0);
            this._substreamBitrate.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamBitrate.LookUpEditProperties.AutoHeight");
            this._substreamBitrate.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamBitrate.LookUpEditProperties.Buttons")) });
            this._substreamBitrate.Name = "_substreamBitrate";
            resources.ApplyResources(this._substreamBitrateMode, "_substreamBitrateMode");
            this._substreamBitrateMode.EditMaximumSize = new Size(380, 0);
            this._substreamBitrateMode.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamBitrateMode.LookUpEditProperties.AutoHeight");
            this._substreamBitrateMode.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamBitrateMode.LookUpEditProperties.Buttons")) });
            this._substreamBitrateMode.Name = "_substreamBitrateMode";
            resources.ApplyResources(this._substreamQuality, "_substreamQuality");
            this._substreamQuality.EditMaximumSize = new Size(380, 0);
            this._substreamQuality.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamQuality.LookUpEditProperties.AutoHeight");
            this._substreamQuality.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamQuality.LookUpEditProperties.Buttons")) });
            this._substreamQuality.Name = "_substreamQuality";
            resources.ApplyResources(this._substreamGovLenngth, "_substreamGovLenngth");
            this._substreamGovLenngth.EditMaximumSize = new Size(380, 0);
            this._substreamGovLenngth.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamGovLenngth.LookUpEditProperties.AutoHeight");
            this._substreamGovLenngth.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamGovLenngth.LookUpEditProperties.Buttons")) });
            this._substreamGovLenngth.Name = "_substreamGovLenngth";
            resources.ApplyResources(this._substreamResolution, "_substreamResolution");
            this._substreamResolution.EditMaximumSize = new Size(380, 0);
            this._substreamResolution.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamResolution.LookUpEditProperties.AutoHeight");
            this._substreamResolution.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamResolution.LookUpEditProperties.Buttons")) });
            this._substreamResolution.Name = "_substreamResolution";
            resources.ApplyResources(this._substreamEncoding, "_substreamEncoding");
            this._substreamEncoding.EditMaximumSize = new Size(380, 0);
            this._substreamEncoding.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_substreamEncoding.LookUpEditProperties.AutoHeight");
            this._substreamEncoding.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_substreamEncoding.LookUpEditProperties.Buttons")) });
            this._substreamEncoding.Name = "_substreamEncoding";
            resources.ApplyResources(this.garvanexHeading22, "garvanexHeading22");
            this.garvanexHeading22.IsLineVisible = false;
            this.garvanexHeading22.Name = "garvanexHeading22";
            resources.ApplyResources(this.garvanexTableLayoutPanel1, "garvanexTableLayoutPanel1");
            this.garvanexTableLayoutPanel1.Controls.Add(this._profile, 0, 0);
            this.garvanexTableLayoutPanel1.Controls.Add(this._framerate, 0, 3);
            this.garvanexTableLayoutPanel1.Controls.Add(this._bitrate, 0, 7);
            this.garvanexTableLayoutPanel1.Controls.Add(this._bitrateMode, 0, 6);
            this.garvanexTableLayoutPanel1.Controls.Add(this._quality, 0, 5);
            this.garvanexTableLayoutPanel1.Controls.Add(this._govLength, 0, 4);
            this.garvanexTableLayoutPanel1.Controls.Add(this._resolution, 0, 2);
            this.garvanexTableLayoutPanel1.Controls.Add(this._encoding, 0, 1);
            this.garvanexTableLayoutPanel1.Name = "garvanexTableLayoutPanel1";
            resources.ApplyResources(this._profile, "_profile");
            this._profile.EditMaximumSize = new Size(380, 0);
            this._profile.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_profile.LookUpEditProperties.AutoHeight");
            this._profile.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_profile.LookUpEditProperties.Buttons")) });
            this._profile.Name = "_profile";
            resources.ApplyResources(this._framerate, "_framerate");
            this._framerate.EditMaximumSize = new Size(380, 0);
            this._framerate.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_framerate.LookUpEditProperties.AutoHeight");
            this._framerate.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_framerate.LookUpEditProperties.Buttons")) });
            this._framerate.Name = "_framerate";
            resources.ApplyResources(this._bitrate, "_bitrate");
            this._bitrate.EditMaximumSize = new Size(380, 0);
            this._bitrate.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_bitrate.LookUpEditProperties.AutoHeight");
            this._bitrate.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_bitrate.LookUpEditProperties.Buttons")) });
            this._bitrate.Name = "_bitrate";
            resources.ApplyResources(this._bitrateMode, "_bitrateMode");
            this._bitrateMode.EditMaximumSize = new Size(380, 0);
            this._bitrateMode.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_bitrateMode.LookUpEditProperties.AutoHeight");
            this._bitrateMode.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_bitrateMode.LookUpEditProperties.Buttons")) });
            this._bitrateMode.Name = "_bitrateMode";
            resources.ApplyResources(this._quality, "_quality");
            this._quality.EditMaximumSize = new Size(380, 0);
            this._quality.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_quality.LookUpEditProperties.AutoHeight");
            this._quality.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_quality.LookUpEditProperties.Buttons")) });
            this._quality.Name = "_quality";
            resources.ApplyResources(this._govLength, "_govLength");
            this._govLength.EditMaximumSize = new Size(380, 0);
            this._govLength.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_govLength.LookUpEditProperties.AutoHeight");
            this._govLength.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_govLength.LookUpEditProperties.Buttons")) });
            this._govLength.Name = "_govLength";
            resources.ApplyResources(this._resolution, "_resolution");
            this._resolution.EditMaximumSize = new Size(380, 0);
            this._resolution.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_resolution.LookUpEditProperties.AutoHeight");
            this._resolution.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_resolution.LookUpEditProperties.Buttons")) });
            this._resolution.Name = "_resolution";
            resources.ApplyResources(this._encoding, "_encoding");
            this._encoding.EditMaximumSize = new Size(380, 0);
            this._encoding.LookUpEditProperties.AutoHeight = (bool) resources.GetObject("_encoding.LookUpEditProperties.AutoHeight");
            this._encoding.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("_encoding.LookUpEditProperties.Buttons")) });
            this._encoding.Name = "_encoding";
            resources.ApplyResources(this.garvanexHeading21, "garvanexHeading21");
            this.garvanexHeading21.IsLineVisible = false;
            this.garvanexHeading21.Name = "garvanexHeading21";
            resources.ApplyResources(this.garvanexLine1, "garvanexLine1");
            this.garvanexLine1.LineWidth = 1;
            this.garvanexLine1.Name = "garvanexLine1";
            this.garvanexLine1.Orientation = Orientation.Vertical;
            this._table.SetRowSpan(this.garvanexLine1, 3);
            resources.ApplyResources(this.garvanexLine2, "garvanexLine2");
            this.garvanexLine2.LineWidth = 1;
            this.garvanexLine2.Name = "garvanexLine2";
            this.garvanexLine2.Orientation = Orientation.Horizontal;
            resources.ApplyResources(this.garvanexLine3, "garvanexLine3");
            this.garvanexLine3.LineWidth = 1;
            this.garvanexLine3.Name = "garvanexLine3";
            this.garvanexLine3.Orientation = Orientation.Horizontal;
            this._container.Control = this._table;
            this._container.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            this._container.Controls.Add(this.garvanexTableLayoutPanel3);
            this._container.Controls.Add(this._table);
            resources.ApplyResources(this._container, "_container");
            this._container.Name = "_container";
            this._container.TabStop = false;
            resources.ApplyResources(this.garvanexTableLayoutPanel3, "garvanexTableLayoutPanel3");
            this.garvanexTableLayoutPanel3.Controls.Add(this.garvanexLine4, 1, 0);
            this.garvanexTableLayoutPanel3.Name = "garvanexTableLayoutPanel3";
            resources.ApplyResources(this.garvanexLine4, "garvanexLine4");
            this.garvanexLine4.LineWidth = 1;
            this.garvanexLine4.Name = "garvanexLine4";
            this.garvanexLine4.Orientation = Orientation.Vertical;
            resources.ApplyResources(this, "$this");
            base.Controls.Add(this._container);
            base.Name = "VideoConfigurationView";
            base.Controls.SetChildIndex(this.Header, 0);
            base.Controls.SetChildIndex(this._container, 0);
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            this.garvanexTableLayoutPanel2.ResumeLayout(false);
            this.garvanexTableLayoutPanel2.PerformLayout();
            this._substreamProfile.LookUpEditProperties.EndInit();
            this._substreamFrameRate.LookUpEditProperties.EndInit();
            this._substreamBitrate.LookUpEditProperties.EndInit();
            this._substreamBitrateMode.LookUpEditProperties.EndInit();
            this._substreamQuality.LookUpEditProperties.EndInit();
            this._substreamGovLenngth.LookUpEditProperties.EndInit();
            this._substreamResolution.LookUpEditProperties.EndInit();
            this._substreamEncoding.LookUpEditProperties.EndInit();
            this.garvanexTableLayoutPanel1.ResumeLayout(false);
            this.garvanexTableLayoutPanel1.PerformLayout();
            this._profile.LookUpEditProperties.EndInit();
            this._framerate.LookUpEditProperties.EndInit();
            this._bitrate.LookUpEditProperties.EndInit();
            this._bitrateMode.LookUpEditProperties.EndInit();
            this._quality.LookUpEditProperties.EndInit();
            this._govLength.LookUpEditProperties.EndInit();
            this._resolution.LookUpEditProperties.EndInit();
            this._encoding.LookUpEditProperties.EndInit();
            this._container.ResumeLayout(false);
            this._container.PerformLayout();
            this.garvanexTableLayoutPanel3.ResumeLayout(false);
            this.garvanexTableLayoutPanel3.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
