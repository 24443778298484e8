namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile;
using Garvanex.Shell;

partial class DataSourceProfileConfigurationPageView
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceProfileConfigurationPageView));
            _topContainer = new Garvanex.Controls.Controls.GarvanexSplitContainer();
            _parametersTable = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _removeNonPrintableCharactersLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _encoding = new Garvanex.Controls.Controls.GarvanexLookupEdit();
            _lineEndingCaption = new Garvanex.Controls.Controls.GarvanexLabel();
            _lineEndingDescription = new Garvanex.Controls.Controls.GarvanexLabel();
            _lineEnding = new Garvanex.Controls.Controls.GarvanexLookupEdit();
            _detectLineEnding = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _encodingCaption = new Garvanex.Controls.Controls.GarvanexLabel();
            _encodingDescription = new Garvanex.Controls.Controls.GarvanexLabel();
            _customLineEnding = new Garvanex.Controls.Controls.GarvanexMemoEdit();
            _removeNonPrintableCharacters = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            garvanexTableLayoutPanel1 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _richEdit = new Garvanex.Controls.Controls.GarvanexRichEditViewerControl();
            garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            _garvanexXtraScrollableControl1 = new Garvanex.Controls.Controls.GarvanexXtraScrollableControl();
            _loadButtonsTable = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _saveToFile = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _test = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _clear = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _stop = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _loadFromFile = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _loadFromDataSource = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _splitContainer = new Garvanex.Controls.Controls.GarvanexSplitContainer();
            _mappingsView = new Garvanex.Shell.Views.DetailViews.DataSourceProfile.MappingsView();
            ((System.ComponentModel.ISupportInitialize)(_topContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_topContainer.Panel1)).BeginInit();
            _topContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_topContainer.Panel2)).BeginInit();
            _topContainer.Panel2.SuspendLayout();
            _topContainer.SuspendLayout();
            _parametersTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_encoding.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_lineEnding.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_customLineEnding.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_removeNonPrintableCharacters.Properties)).BeginInit();
            garvanexTableLayoutPanel1.SuspendLayout();
            _garvanexXtraScrollableControl1.SuspendLayout();
            _loadButtonsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_splitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_splitContainer.Panel1)).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_splitContainer.Panel2)).BeginInit();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // _topContainer
            // 
            resources.ApplyResources(_topContainer, "_topContainer");
            _topContainer.Name = "_topContainer";
            // 
            // _topContainer.Panel1
            // 
            _topContainer.Panel1.Controls.Add(_parametersTable);
            // 
            // _topContainer.Panel2
            // 
            _topContainer.Panel2.Controls.Add(garvanexTableLayoutPanel1);
            _topContainer.SplitterPosition = 340;
            // 
            // _parametersTable
            // 
            resources.ApplyResources(_parametersTable, "_parametersTable");
            _parametersTable.CausesValidation = false;
            _parametersTable.Controls.Add(_removeNonPrintableCharactersLabel, 0, 8);
            _parametersTable.Controls.Add(_encoding, 0, 1);
            _parametersTable.Controls.Add(_lineEndingCaption, 0, 3);
            _parametersTable.Controls.Add(_lineEndingDescription, 0, 6);
            _parametersTable.Controls.Add(_lineEnding, 0, 4);
            _parametersTable.Controls.Add(_detectLineEnding, 1, 4);
            _parametersTable.Controls.Add(_encodingCaption, 0, 0);
            _parametersTable.Controls.Add(_encodingDescription, 0, 2);
            _parametersTable.Controls.Add(_customLineEnding, 0, 5);
            _parametersTable.Controls.Add(_removeNonPrintableCharacters, 0, 7);
            _parametersTable.LineColor = System.Drawing.Color.Empty;
            _parametersTable.LineWidth = 0F;
            _parametersTable.Name = "_parametersTable";
            // 
            // _removeNonPrintableCharactersLabel
            // 
            _parametersTable.SetColumnSpan(_removeNonPrintableCharactersLabel, 2);
            _removeNonPrintableCharactersLabel.CausesValidation = false;
            _removeNonPrintableCharactersLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Comment;
            _removeNonPrintableCharactersLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Comment;
            resources.ApplyResources(_removeNonPrintableCharactersLabel, "_removeNonPrintableCharactersLabel");
            _removeNonPrintableCharactersLabel.Name = "_removeNonPrintableCharactersLabel";
            // 
            // _encoding
            // 
            _encoding.CausesValidation = false;
            _encoding.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _encoding.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Edit;
            resources.ApplyResources(_encoding, "_encoding");
            _encoding.Name = "_encoding";
            _encoding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_encoding.Properties.Buttons")))) });
            // 
            // _lineEndingCaption
            // 
            _parametersTable.SetColumnSpan(_lineEndingCaption, 2);
            _lineEndingCaption.CausesValidation = false;
            _lineEndingCaption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.LabelUi;
            _lineEndingCaption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelUi;
            resources.ApplyResources(_lineEndingCaption, "_lineEndingCaption");
            _lineEndingCaption.Name = "_lineEndingCaption";
            // 
            // _lineEndingDescription
            // 
            _parametersTable.SetColumnSpan(_lineEndingDescription, 2);
            _lineEndingDescription.CausesValidation = false;
            _lineEndingDescription.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Comment;
            _lineEndingDescription.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Comment;
            resources.ApplyResources(_lineEndingDescription, "_lineEndingDescription");
            _lineEndingDescription.Name = "_lineEndingDescription";
            // 
            // _lineEnding
            // 
            _lineEnding.CausesValidation = false;
            _lineEnding.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _lineEnding.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Edit;
            resources.ApplyResources(_lineEnding, "_lineEnding");
            _lineEnding.Name = "_lineEnding";
            _lineEnding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_lineEnding.Properties.Buttons")))) });
            // 
            // _detectLineEnding
            // 
            resources.ApplyResources(_detectLineEnding, "_detectLineEnding");
            _detectLineEnding.CausesValidation = false;
            _detectLineEnding.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.LabelUi;
            _detectLineEnding.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToolButton;
            _detectLineEnding.Name = "_detectLineEnding";
            _detectLineEnding.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // _encodingCaption
            // 
            _parametersTable.SetColumnSpan(_encodingCaption, 2);
            _encodingCaption.CausesValidation = false;
            _encodingCaption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.LabelUi;
            _encodingCaption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelUi;
            resources.ApplyResources(_encodingCaption, "_encodingCaption");
            _encodingCaption.Name = "_encodingCaption";
            // 
            // _encodingDescription
            // 
            _parametersTable.SetColumnSpan(_encodingDescription, 2);
            _encodingDescription.CausesValidation = false;
            _encodingDescription.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Comment;
            _encodingDescription.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Comment;
            resources.ApplyResources(_encodingDescription, "_encodingDescription");
            _encodingDescription.Name = "_encodingDescription";
            // 
            // _customLineEnding
            // 
            _customLineEnding.CausesValidation = false;
            _customLineEnding.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.LabelUi;
            _customLineEnding.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Edit;
            resources.ApplyResources(_customLineEnding, "_customLineEnding");
            _customLineEnding.Name = "_customLineEnding";
            // 
            // _customLineEnding.Properties
            // 
            _customLineEnding.Properties.PreferredHeightLinesCount = 1;
            // 
            // _removeNonPrintableCharacters
            // 
            _parametersTable.SetColumnSpan(_removeNonPrintableCharacters, 2);
            _removeNonPrintableCharacters.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _removeNonPrintableCharacters.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Edit;
            resources.ApplyResources(_removeNonPrintableCharacters, "_removeNonPrintableCharacters");
            _removeNonPrintableCharacters.Name = "_removeNonPrintableCharacters";
            // 
            // _removeNonPrintableCharacters.Properties
            // 
            _removeNonPrintableCharacters.Properties.AutoWidth = true;
            _removeNonPrintableCharacters.Properties.Caption = resources.GetString("_removeNonPrintableCharacters.Properties.Caption");
            // 
            // garvanexTableLayoutPanel1
            // 
            resources.ApplyResources(garvanexTableLayoutPanel1, "garvanexTableLayoutPanel1");
            garvanexTableLayoutPanel1.Controls.Add(_richEdit, 0, 0);
            garvanexTableLayoutPanel1.Controls.Add(garvanexLine1, 1, 0);
            garvanexTableLayoutPanel1.Controls.Add(_garvanexXtraScrollableControl1, 2, 0);
            garvanexTableLayoutPanel1.LineColor = System.Drawing.Color.Empty;
            garvanexTableLayoutPanel1.LineWidth = 0F;
            garvanexTableLayoutPanel1.Name = "garvanexTableLayoutPanel1";
            // 
            // _richEdit
            // 
            _richEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            _richEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _richEdit.CausesValidation = false;
            resources.ApplyResources(_richEdit, "_richEdit");
            _richEdit.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            _richEdit.Name = "_richEdit";
            // 
            // _richEdit.Options.DocumentSaveOptions
            // 
            _richEdit.Options.DocumentSaveOptions.CurrentFormat = DevExpress.XtraRichEdit.DocumentFormat.PlainText;
            // 
            // _richEdit.Options.FormattingMarkVisibility
            // 
            _richEdit.Options.FormattingMarkVisibility.HiddenText = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Visible;
            _richEdit.Options.FormattingMarkVisibility.ParagraphMark = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Visible;
            _richEdit.Options.FormattingMarkVisibility.Separator = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Visible;
            _richEdit.Options.FormattingMarkVisibility.TabCharacter = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Visible;
            _richEdit.ReadOnly = true;
            // 
            // _richEdit.Views.SimpleView
            // 
            _richEdit.Views.SimpleView.BackColor = System.Drawing.Color.WhiteSmoke;
            _richEdit.Views.SimpleView.Padding = new DevExpress.Portable.PortablePadding(5);
            // 
            // garvanexLine1
            // 
            garvanexLine1.LineWidth = 1;
            resources.ApplyResources(garvanexLine1, "garvanexLine1");
            garvanexLine1.Name = "garvanexLine1";
            garvanexLine1.Orientation = Garvanex.Controls.Editors.Orientation.Vertical;
            // 
            // _garvanexXtraScrollableControl1
            // 
            _garvanexXtraScrollableControl1.Controls.Add(_loadButtonsTable);
            resources.ApplyResources(_garvanexXtraScrollableControl1, "_garvanexXtraScrollableControl1");
            _garvanexXtraScrollableControl1.Name = "_garvanexXtraScrollableControl1";
            // 
            // _loadButtonsTable
            // 
            resources.ApplyResources(_loadButtonsTable, "_loadButtonsTable");
            _loadButtonsTable.CausesValidation = false;
            _loadButtonsTable.Controls.Add(_saveToFile, 0, 2);
            _loadButtonsTable.Controls.Add(_test, 0, 5);
            _loadButtonsTable.Controls.Add(_clear, 0, 3);
            _loadButtonsTable.Controls.Add(_stop, 0, 4);
            _loadButtonsTable.Controls.Add(_loadFromFile, 0, 1);
            _loadButtonsTable.Controls.Add(_loadFromDataSource, 0, 0);
            _loadButtonsTable.LineColor = System.Drawing.Color.Empty;
            _loadButtonsTable.LineWidth = 0F;
            _loadButtonsTable.Name = "_loadButtonsTable";
            // 
            // _saveToFile
            // 
            resources.ApplyResources(_saveToFile, "_saveToFile");
            _saveToFile.CausesValidation = false;
            _saveToFile.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            _saveToFile.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToolButton;
            _saveToFile.Name = "_saveToFile";
            _saveToFile.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _test
            // 
            resources.ApplyResources(_test, "_test");
            _test.CausesValidation = false;
            _test.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            _test.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToolButton;
            _test.Name = "_test";
            _test.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _clear
            // 
            resources.ApplyResources(_clear, "_clear");
            _clear.CausesValidation = false;
            _clear.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            _clear.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToolButton;
            _clear.Name = "_clear";
            _clear.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _stop
            // 
            resources.ApplyResources(_stop, "_stop");
            _stop.CausesValidation = false;
            _stop.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            _stop.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToolButton;
            _stop.Name = "_stop";
            _stop.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _loadFromFile
            // 
            resources.ApplyResources(_loadFromFile, "_loadFromFile");
            _loadFromFile.CausesValidation = false;
            _loadFromFile.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            _loadFromFile.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToolButton;
            _loadFromFile.Name = "_loadFromFile";
            _loadFromFile.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _loadFromDataSource
            // 
            resources.ApplyResources(_loadFromDataSource, "_loadFromDataSource");
            _loadFromDataSource.CausesValidation = false;
            _loadFromDataSource.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            _loadFromDataSource.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToolButton;
            _loadFromDataSource.Name = "_loadFromDataSource";
            _loadFromDataSource.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _splitContainer
            // 
            resources.ApplyResources(_splitContainer, "_splitContainer");
            _splitContainer.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            _splitContainer.Horizontal = false;
            _splitContainer.Name = "_splitContainer";
            // 
            // _splitContainer.Panel1
            // 
            _splitContainer.Panel1.Controls.Add(_topContainer);
            // 
            // _splitContainer.Panel2
            // 
            _splitContainer.Panel2.Controls.Add(_mappingsView);
            _splitContainer.SplitterPosition = 239;
            // 
            // _mappingsView
            // 
            _mappingsView.EditorWidth = 342;
            resources.ApplyResources(_mappingsView, "_mappingsView");
            _mappingsView.Name = "_mappingsView";
            // 
            // DataSourceProfileConfigurationPageView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_splitContainer);
            Name = "DataSourceProfileConfigurationPageView";
            ((System.ComponentModel.ISupportInitialize)(_topContainer.Panel1)).EndInit();
            _topContainer.Panel1.ResumeLayout(false);
            _topContainer.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_topContainer.Panel2)).EndInit();
            _topContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_topContainer)).EndInit();
            _topContainer.ResumeLayout(false);
            _parametersTable.ResumeLayout(false);
            _parametersTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_encoding.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_lineEnding.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_customLineEnding.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_removeNonPrintableCharacters.Properties)).EndInit();
            garvanexTableLayoutPanel1.ResumeLayout(false);
            garvanexTableLayoutPanel1.PerformLayout();
            _garvanexXtraScrollableControl1.ResumeLayout(false);
            _garvanexXtraScrollableControl1.PerformLayout();
            _loadButtonsTable.ResumeLayout(false);
            _loadButtonsTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_splitContainer.Panel1)).EndInit();
            _splitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_splitContainer.Panel2)).EndInit();
            _splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_splitContainer)).EndInit();
            _splitContainer.ResumeLayout(false);
            ResumeLayout(false);
    }
    #endregion

    private Garvanex.Controls.Controls.GarvanexSplitContainer? _splitContainer;
    private Garvanex.Controls.Controls.GarvanexSplitContainer? _topContainer;
    private Garvanex.Shell.Views.DetailViews.DataSourceProfile.MappingsView? _mappingsView;
    private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel? garvanexTableLayoutPanel1;
    private Garvanex.Controls.Controls.GarvanexRichEditViewerControl? _richEdit;
    private Garvanex.Controls.UserControls.GarvanexLine? garvanexLine1;
    private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel? _parametersTable;
    private Garvanex.Controls.Controls.GarvanexLabel? _removeNonPrintableCharactersLabel;
    private Garvanex.Controls.Controls.GarvanexLookupEdit? _encoding;
    private Garvanex.Controls.Controls.GarvanexLabel? _lineEndingCaption;
    private Garvanex.Controls.Controls.GarvanexLabel? _lineEndingDescription;
    private Garvanex.Controls.Controls.GarvanexLookupEdit? _lineEnding;
    private Garvanex.Controls.Controls.GarvanexSimpleButton? _detectLineEnding;
    private Garvanex.Controls.Controls.GarvanexLabel? _encodingCaption;
    private Garvanex.Controls.Controls.GarvanexLabel? _encodingDescription;
    private Garvanex.Controls.Controls.GarvanexMemoEdit? _customLineEnding;
    private Garvanex.Controls.Controls.GarvanexCheckEdit? _removeNonPrintableCharacters;
    private Garvanex.Controls.Controls.GarvanexXtraScrollableControl? _garvanexXtraScrollableControl1;
    private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel? _loadButtonsTable;
    private Garvanex.Controls.Controls.GarvanexSimpleButton? _saveToFile;
    private Garvanex.Controls.Controls.GarvanexSimpleButton? _test;
    private Garvanex.Controls.Controls.GarvanexSimpleButton? _clear;
    private Garvanex.Controls.Controls.GarvanexSimpleButton? _stop;
    private Garvanex.Controls.Controls.GarvanexSimpleButton? _loadFromFile;
    private Garvanex.Controls.Controls.GarvanexSimpleButton? _loadFromDataSource;
}
