/*
 * A dialog for entering an RTSP device URL and an optional substream URL, with a view model that
 * parses both as they are typed. Once a view model is attached, the view binds the main text box,
 * the substream editor and the OK/Cancel buttons to it. The substream row appears only when the
 * main URL yields a connection prefix. Each Url set reparses the main URL, its connection part and
 * the substream against that connection, and the validation rules read those parsed fields. When
 * the substream editor rejects an absolute URL, the view forwards it to RejectSubstreamUrl, which
 * marks the field invalid until either URL is edited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.BaseUserControls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Device;

namespace Garvanex.Shell.Views.TableViews.Configuration.Devices
{
    internal class RtspUrlDialogView : GarvanexXtraView, IDialogView, IInitializeView
    {
        private const int DialogWidth = 600;
        /// <summary>
        /// The design height, and also the lower bound that InitializeView applies before capping
        /// at 80% of the maximum height.
        /// </summary>
        private const int ExpandedDialogHeight = 272;

        private IContainer components;
        private GarvanexTableLayoutPanel _body;
        private DialogViewFooterControl _footer;
        private GarvanexViewHeaderControl _header;
        private GarvanexXtraScrollableControl _scrollable;
        private EditorWrapper _substream;
        private GarvanexSharedPrefixUrlTextEdit _substreamUrl;
        private GarvanexTextBox _url;

        /// <summary>
        /// Stays Size.Empty until InitializeView runs.
        /// </summary>
        public Size InitialSize { get; private set; } = Size.Empty;

        public RtspUrlDialogView()
        {
            InitializeComponent();
            ViewModelType = typeof(RtspUrlDialogViewModel);
            // Bindings need the concrete view model, so they are set up in this event rather than
            // in the constructor.
            ViewModelBinding += RtspUrlDialogView_ViewModelBinding;
        }

        public IButtonControl AcceptButton => _footer.OkButton;

        public IButtonControl CancelButton => _footer.CancelButton;

        public IDialogViewModel DialogViewModel => ViewModel as IDialogViewModel;

        public void InitializeView(Size proposedSize, Size maximumSize)
        {
            var preferredHeight = GetPreferredSize(new Size(DialogWidth, proposedSize.Height)).Height;
            // The preferred height is raised to at least 272, then capped at 80% of the maximum;
            // with preferred 200 and maximum 1000 the result is 272, but with maximum 300 the cap
            // wins and gives 240.
            InitialSize = new Size(DialogWidth, Math.Min(Math.Max(preferredHeight, ExpandedDialogHeight), (int)(maximumSize.Height * 0.8)));
            Size = InitialSize;
        }

        private void RtspUrlDialogView_ViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (RtspUrlDialogViewModel)ViewModel;
            // The resolver returns the text's substream request target, or null when no connection
            // URL is parsed or the text does not parse as a substream of it.
            _substreamUrl.AbsoluteUrlResolver = viewModel.ResolveSubstreamEditorText;

            ControlBindings.AddBinding(_url.TextEdit, x => x.EditValue, viewModel, x => x.Url, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // Show the substream row only when the main URL carries a substream prefix.
            ControlBindings.AddActionPropertyBinding<EditorWrapper, RtspUrlDialogViewModel, string>(_substream, viewModel, x => x.SubstreamPrefix,
                (control, prefix) => control.Visible = !string.IsNullOrEmpty(prefix));
            // One-way, because the prefix is derived from Url and has no setter.
            ControlBindings.AddOneWayBinding(_substreamUrl, x => x.SharedPrefix, viewModel, x => x.SubstreamPrefix);
            ControlBindings.AddBinding(_substreamUrl, x => x.EditorText, viewModel, x => x.SubstreamUrl, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CancelCommand);
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });
            ControlBindings.Register(new ValidationErrorUiInformer(this) { DataSource = ViewModel });

            // Keys match the view-model properties the validation rules are attached to, mapped to
            // the captions shown on screen.
            viewModel.FieldNames["Url"] = _url.Caption;
            viewModel.FieldNames["SubstreamUrl"] = _substream.Caption;
            _url.TextEdit.Select();
        }

        /// <summary>
        /// Wired to the editor's AbsoluteUrlRejected event in InitializeComponent.
        /// </summary>
        private void SubstreamUrl_AbsoluteUrlRejected(object sender, EventArgs e)
        {
            ((RtspUrlDialogViewModel)ViewModel).RejectSubstreamUrl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(RtspUrlDialogView));
            _header = new GarvanexViewHeaderControl();
            _footer = new DialogViewFooterControl();
            _scrollable = new GarvanexXtraScrollableControl();
            _body = new GarvanexTableLayoutPanel();
            _url = new GarvanexTextBox();
            _substream = new EditorWrapper();
            _substreamUrl = new GarvanexSharedPrefixUrlTextEdit();
            _footer.SuspendLayout();
            _scrollable.SuspendLayout();
            _body.SuspendLayout();
            ((ISupportInitialize)_url.TextEditProperties).BeginInit();
            ((ISupportInitialize)_substreamUrl.Properties).BeginInit();
            _substream.Panel.SuspendLayout();
            _substream.SuspendLayout();
            SuspendLayout();
            //
            // _header
            //
            _header.AutoSize = true;
            _header.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _header.ControlPanel.AutoSize = true;
            _header.ControlPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _header.ControlPanel.Dock = DockStyle.Fill;
            _header.ControlPanel.Name = "Panel";
            _header.Dock = DockStyle.Top;
            _header.DrawLine = true;
            _header.HeaderMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Dialog;
            _header.IsFormHeader = false;
            _header.Location = new Point(0, 0);
            _header.Margin = new Padding(0);
            _header.Name = "_header";
            _header.Size = new Size(DialogWidth, 51);
            _header.TabIndex = 0;
            _header.TabStop = false;
            //
            // _footer
            //
            _footer.AutoSize = true;
            _footer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _footer.Dock = DockStyle.Bottom;
            _footer.Location = new Point(0, 211);
            _footer.Name = "_footer";
            _footer.Panel.AutoSize = true;
            _footer.Panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _footer.Panel.BackColor = Color.WhiteSmoke;
            _footer.Panel.Dock = DockStyle.Fill;
            _footer.Panel.Name = "Panel";
            _footer.Size = new Size(DialogWidth, 61);
            _footer.TabIndex = 2;
            //
            // _scrollable
            //
            _scrollable.AlwaysScrollActiveControlIntoView = false;
            _scrollable.AutoScrollMinSize = new Size(300, 100);
            _scrollable.Controls.Add(_body);
            _scrollable.Dock = DockStyle.Fill;
            _scrollable.Location = new Point(0, 51);
            _scrollable.Margin = new Padding(0);
            _scrollable.Name = "_scrollable";
            _scrollable.Size = new Size(DialogWidth, 160);
            _scrollable.TabIndex = 1;
            _scrollable.TabStop = false;
            //
            // _body
            //
            _body.AutoSize = true;
            _body.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _body.ColumnCount = 1;
            _body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _body.Controls.Add(_url, 0, 0);
            _body.Controls.Add(_substream, 0, 1);
            _body.Dock = DockStyle.Top;
            _body.LineColor = Color.Empty;
            _body.LineWidth = 0F;
            _body.Location = new Point(0, 0);
            _body.Margin = new Padding(0);
            _body.Name = "_body";
            _body.Padding = new Padding(10);
            _body.RowCount = 2;
            _body.RowStyles.Add(new RowStyle());
            _body.RowStyles.Add(new RowStyle());
            _body.Size = new Size(DialogWidth, 160);
            _body.TabIndex = 1;
            //
            // _url
            //
            resources.ApplyResources(_url, "_url");
            _url.AutoSize = true;
            _url.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _url.Dock = DockStyle.Top;
            _url.EditMaximumSize = new Size(0, 0);
            _url.Location = new Point(15, 15);
            _url.Margin = new Padding(5);
            _url.Name = "_url";
            _url.Size = new Size(570, 45);
            _url.TabIndex = 0;
            //
            // _substream
            //
            resources.ApplyResources(_substream, "_substream");
            _substream.AutoSize = true;
            _substream.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _substream.Dock = DockStyle.Top;
            _substream.Location = new Point(15, 70);
            _substream.Margin = new Padding(5);
            _substream.Name = "_substream";
            _substream.Size = new Size(570, 75);
            _substream.TabIndex = 1;
            _substream.Visible = false;
            _substream.Panel.Controls.Add(_substreamUrl);
            //
            // _substreamUrl
            //
            _substreamUrl.GarvanexControlProperties.ControlStyle = ControlStyleKind.Editor;
            _substreamUrl.GarvanexControlProperties.UiStyleConrtollerStyle = Style.TextEdit;
            _substreamUrl.Dock = DockStyle.Top;
            _substreamUrl.Location = new Point(0, 0);
            _substreamUrl.Margin = new Padding(0);
            _substreamUrl.MinimumSize = new Size(0, 30);
            _substreamUrl.Name = "_substreamUrl";
            _substreamUrl.Properties.AutoHeight = false;
            _substreamUrl.Size = new Size(570, 30);
            _substreamUrl.TabIndex = 0;
            _substreamUrl.AbsoluteUrlRejected += SubstreamUrl_AbsoluteUrlRejected;
            //
            // RtspUrlDialogView
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_scrollable);
            Controls.Add(_footer);
            Controls.Add(_header);
            Margin = new Padding(0);
            MinimumSize = new Size(300, 212);
            Name = "RtspUrlDialogView";
            Size = new Size(DialogWidth, ExpandedDialogHeight);
            _footer.ResumeLayout(false);
            _footer.PerformLayout();
            _scrollable.ResumeLayout(false);
            _scrollable.PerformLayout();
            _body.ResumeLayout(false);
            _body.PerformLayout();
            ((ISupportInitialize)_url.TextEditProperties).EndInit();
            ((ISupportInitialize)_substreamUrl.Properties).EndInit();
            _substream.Panel.ResumeLayout(false);
            _substream.Panel.PerformLayout();
            _substream.ResumeLayout(false);
            _substream.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    internal sealed class RtspUrlDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// Set from the main URL, either as a full parse or, failing that, a connection-only parse;
        /// SubstreamPrefix and all substream parsing depend on it.
        /// </summary>
        private RtspDeviceUrl _connectionUrl;
        private RtspDeviceUrl _parsedSubstreamUrl;
        private RtspDeviceUrl _parsedUrl;
        /// <summary>
        /// Set by RejectSubstreamUrl and cleared by editing either URL; while set, the substream
        /// rule fails.
        /// </summary>
        private bool _substreamUrlInputRejected;
        private string _substreamUrl;
        private string _url;

        public RtspUrlDialogViewModel()
        {
            Caption = Resources.RtspUrlDialogView_Caption;
            IconBitmap = Images.icon_16_devices;

            OkCommand = new HardCommand(ExecuteOkCommand);
            CancelCommand = new HardCommand(ExecuteCancelCommand);

            AddValidationRule(() => Url, () => this, x => !string.IsNullOrWhiteSpace(x.Url),
                x => string.Format(Resources.GenericValidation_FieldCannotBeEmpty_ErrorFormat), ValidationSeverity.Error);
            // Blank text passes this rule, so an empty field reports only the emptiness error
            // above.
            AddValidationRule(() => Url, () => this, x => string.IsNullOrWhiteSpace(x.Url) || _parsedUrl != null, x => string.Format(Resources.GenericValidation_FieldIsNotValidUrl_ErrorFormat), ValidationSeverity.Error);
            // Passes whenever there is no prefix, which is when the row is hidden; otherwise it
            // fails after a rejection, or when non-blank text did not parse as a substream.
            AddValidationRule(() => SubstreamUrl, () => this,
                x => string.IsNullOrEmpty(x.SubstreamPrefix) || (!_substreamUrlInputRejected && (string.IsNullOrWhiteSpace(x.SubstreamUrl) || _parsedSubstreamUrl != null)),
                x => string.Format(Resources.GenericValidation_FieldIsNotValidUrl_ErrorFormat), ValidationSeverity.Error);
        }

        public ICommand CancelCommand { get; }

        public ICommand OkCommand { get; }

        public RtspDeviceUrl ParsedSubstreamUrl => _parsedSubstreamUrl;

        public RtspDeviceUrl ParsedUrl => _parsedUrl;

        public string SubstreamPrefix { get { return _connectionUrl?.ConnectionPrefix ?? string.Empty; } }

        public string ResolveSubstreamEditorText(string value)
        {
            RtspDeviceUrl parsed;
            if (_connectionUrl == null || !_connectionUrl.TryParseSubstream(value, out parsed))
            {
                return null;
            }

            return parsed.RequestTarget;
        }

        internal void RejectSubstreamUrl()
        {
            // A repeated rejection returns early and skips a redundant Update.
            if (_substreamUrlInputRejected)
            {
                return;
            }

            _substreamUrlInputRejected = true;
            Update();
        }

        [NotifyPropertyChanged(false)]
        public string SubstreamUrl
        {
            get { return _substreamUrl; }
            [UsedImplicitly]
            set
            {
                var wasRejected = _substreamUrlInputRejected;
                _substreamUrlInputRejected = false;
                UpdateParsedSubstreamUrl(value);
                // Update runs only when SetField2 returns false and the input had been rejected,
                // so clearing the flag on unchanged text still refreshes the view model.
                if (SetField2(ref _substreamUrl, value) || !wasRejected)
                {
                    return;
                }

                Update();
            }
        }

        [NotifyPropertyChanged(false)]
        public string Url
        {
            get { return _url; }
            [UsedImplicitly]
            set
            {
                // The rejection flag is dropped only when the main URL text actually changes.
                if (!string.Equals(_url, value))
                {
                    _substreamUrlInputRejected = false;
                }

                // A full parse also serves as the connection URL; a connection-only parse still
                // lets a partial URL supply the substream prefix.
                if (RtspDeviceUrl.TryParse(value, out _parsedUrl))
                {
                    _connectionUrl = _parsedUrl;
                }
                else
                {
                    RtspDeviceUrl.TryParseConnection(value, out _connectionUrl);
                }

                // The substream is reparsed because a new main URL may carry a different
                // connection prefix.
                UpdateParsedSubstreamUrl(_substreamUrl);
                if (SetField2(ref _url, value))
                {
                    // SubstreamPrefix is computed, so its change is announced here; that drives
                    // the row's visibility and the editor's shared prefix.
                    OnPropertyChanged(nameof(SubstreamPrefix));
                }
            }
        }

        private void UpdateParsedSubstreamUrl(string value)
        {
            _parsedSubstreamUrl = _connectionUrl != null && _connectionUrl.TryParseSubstream(value, out var parsed)
                ? parsed : null;
        }

        private void ExecuteCancelCommand()
        {
            Close(false);
        }

        private void ExecuteOkCommand()
        {
            // On failure the dialog stays open and reports the errors.
            if (!Validate())
            {
                RaiseValidationError();
                return;
            }

            Close(true);
        }
    }
}
