/*
 * A WinForms view for editing one access-control status. It shows a two-column table of labels and
 * editors for the type, a read-only ID, the title, monitor visibility and severity, above Apply
 * and Cancel buttons. The constructor builds the designer layout and then styles the grid lines
 * and the severity lookup. BindViewModel connects each control to a StatusEditorViewModel through
 * ControlBindings, and UnbindViewModel clears them all again. While the severity popup is open, a
 * column filter change resizes the popup form to the grid's measured height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using CentralServer;
using DxHtmlTools = Garvanex.Infrastructure.Tools.DxHtmlTools;
using Orientation = Garvanex.Controls.Editors.Orientation;
using StyleControllers = Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Data;
using Garvanex.Shell.Data;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Garvanex.Infrastructure.Extensions;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors
{
    /// <summary>
    ///     Presents an editor for an access control status
    /// </summary>
    public class StatusEditorView : GarvanexXtraView
    {
        /// <summary>
        /// Win32 edit-control message that sets the grey cue text shown in an empty box.
        /// </summary>
        private const uint EM_SETCUEBANNER = 0x1501;

        /// <summary>
        /// The binding converter HTML-escapes this caption before joining it to the icon tag, so
        /// characters such as angle brackets in the caption show as text and are not read as
        /// markup.
        /// </summary>
        private readonly string _typeDisplayName;

        /// <summary>
        ///     Initialize a new <see cref="T:Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors.StatusEditorView" /> instance.
        /// </summary>
        public StatusEditorView()
        {
            // Creates every child control, so it must run before any line below touches them.
            InitializeComponent();

            // The type label allows HTML strings, so the image tag built by its binding is looked
            // up in this collection.
            _type.HtmlImages = UiGlobals.ImageStore16.ImageCollection;
            // These values override the empty colour and zero width set by the designer, so thin,
            // lightened grid lines are drawn.
            _table.LineWidth = 0.2f;
            _table.LineColor = UiGlobals.DisabledTextColor.ChangeColorBrightness(0.9f);
            _table.DrawLines = true;
            // Prepares the severity lookup to draw HTML entries. It uses the same image
            // collection, so the round-item tags built for each entry in BindViewModel can be
            // found.
            Ui.DefaultUi(_severity.GridLookUpEdit.Properties);
            _severity.GridLookUpEdit.Properties.FormatForLookupEntryHtmlDraw();
            Ui.AllowHtmlDraw(_severity.GridLookUpEdit.Properties, UiGlobals.ImageStore16.ImageCollection);
            // Filtering changes the number of visible rows, so the open popup is resized to fit
            // them.
            _severity.GridLookUpEdit.Properties.View.ColumnFilterChanged += View_ColumnFilterChanged;
            // Keeps the designer caption before the type binding replaces _type.Text. It must stay
            // after InitializeComponent, because the binding's converter reuses this caption.
            _typeDisplayName = _type.Text;
        }

        /// <summary>
        ///     Binds the current view to its viewmodel
        /// </summary>
        protected override void BindViewModel()
        {
            // This throws if the assigned viewmodel is not a StatusEditorViewModel.
            var viewModel = (StatusEditorViewModel)ViewModel;

            // add the property error manager
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });

            // (type)
            ControlBindings.AddOneWayBinding(_type, x => x.Text, viewModel, x => x.ResourceType,
                x =>
                    DxHtmlTools.CreateImageTag(x.GetCsObjectInfo().ImageType)
                        .CombineImageTitle(_typeDisplayName.EscapeHtmlTags()));

            // (ID)
            ControlBindings.AddOneWayBinding(_id, x => x.EditValue, viewModel, x => x.Token);

            // (title)
            ControlBindings.AddBinding(_title, x => x.EditValue, viewModel, x => x.CustomTitle);
            // Works alongside the two-way binding above: this callback gets the text edit and the
            // current CustomTitle value, and updates the prompt from that value.
            ControlBindings.AddActionPropertyBinding(_title, viewModel, x => x.CustomTitle,
                (te, value) =>
                {
                    // The default title is offered as a prompt only while the custom title is
                    // null, empty or whitespace.
                    te.Properties.NullValuePrompt = string.IsNullOrWhiteSpace(value)
                        ? viewModel.DefaultTitle
                        : null;
                    // Sends the cue banner straight to the inner native edit box. wParam 1 keeps
                    // the prompt visible while the box has focus, and an empty string clears it
                    // once a custom title exists.
                    WinApi.SendMessage(te.MaskBox.Handle, EM_SETCUEBANNER, (IntPtr)1,
                        te.Properties.NullValuePrompt ?? string.Empty);
                });

            //(show in monitor)
            ControlBindings.AddBinding(_showInMonitor, x => x.EditValue, viewModel, x => x.IsVisibleInMonitor);

            // (severity)
            _severity.GridLookUpEdit.Properties.DataSource =
                viewModel.Parent.Severities.ToLookupEntryList(x => x,
                    x => DxHtmlTools
                        .CreateImageTag(ImageType.ItemRound)
                        .Color(viewModel.Parent.SeverityColors.TryGetValue(x, out var color)
                            ? color
                            : Color.Transparent)
                        .CombineImageTitle(x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)));
            // The lookup's data source is filled just above, before this binding, so the bound
            // severity can match an entry. A severity with no colour entry gets a transparent dot.
            ControlBindings.AddBinding(_severity.GridLookUpEdit, x => x.EditValue, viewModel,
                x => x.Severity);


            // (Apply)
            ControlBindings.AddActionBinding(_apply, viewModel, x => x.IsNew,
                (c, f) => c.Text = f.IsNew
                    ? Resources.DirectoryEditorView_AddButtonText_IsNew
                    : Resources.DirectoryEditorView_AddButtonText_IsNotNew);

            // Apply's caption comes from the IsNew binding above. A click on either button goes to
            // the matching viewmodel command.
            ControlBindings.AddCommandBinding(_apply, viewModel.ApplyCommand);
            ControlBindings.AddCommandBinding(_cancel, viewModel.CancelCommand);

            // add the property error manager
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });

            // Gives the CustomTitle property its on-screen caption, so messages about it use the
            // visible label.
            viewModel.FieldNames["CustomTitle"] = _titleCaption.Text;
        }

        /// <summary>
        ///     Unbinds the viewmodel from this view.
        /// </summary>
        protected override void UnbindViewModel()
        {
            // Removes every binding and error manager registered in BindViewModel.
            ControlBindings.Clear();
        }

        /// <summary>
        /// Sets the open severity popup's height from the given grid view's layout. The view must
        /// not be null, because its view info is read directly.
        /// </summary>
        private void UpdatePopupFormSize(GridView view)
        {
            // The popup window is cast to the grid lookup's form type, and the cast throws if it
            // is some other type. The caller only gets here while the popup is open.
            var form = (PopupGridLookUpEditForm)((IPopupControl)_severity.GridLookUpEdit).PopupWindow;
            // GetViewInfo returns the base view info, so it is cast to GridViewInfo to reach
            // CalcRealViewHeight.
            var viewInfo = (GridViewInfo)view.GetViewInfo();
            // The height is measured from the grid's own layout, with the given rectangle as the
            // measuring area.
            form.Height = viewInfo.CalcRealViewHeight(new Rectangle(0, 0, 500, 500), true);

            // force the form to refresh since changing its height might not redraw it.
            form.Refresh();
        }

        /// <summary>
        /// The constructor attaches this handler to the lookup's inner grid view, so sender is that
        /// view.
        /// </summary>
        private void View_ColumnFilterChanged(object sender, EventArgs e)
        {
            // A closed popup has no form to resize.
            if (_severity.GridLookUpEdit.IsPopupOpen)
            {
                // The as-cast gives null if the sender is not a GridView.
                UpdatePopupFormSize(sender as GridView);
            }
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is created by InitializeComponent. When disposing is false,
            // managed cleanup is skipped and only the base class runs.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(StatusEditorView));
            _scrollable = new GarvanexScrollableControl();
            _table = new GarvanexTableLayoutPanel();
            _title = new GarvanexTextEdit();
            _severity = new GarvanexGridLookupEditBox2();
            _showInMonitor = new GarvanexCheckEdit();
            garvanexLabel2 = new GarvanexLabel();
            _titleCaption = new GarvanexLabel();
            _type = new GarvanexLabel();
            garvanexLabel5 = new GarvanexLabel();
            garvanexLabel4 = new GarvanexLabel();
            _bottom = new GarvanexPanel();
            _botomLine = new GarvanexLine();
            _commandFlowLayout = new GarvanexFlowLayoutPanel();
            _apply = new GarvanexSimpleButton();
            _cancel = new GarvanexSimpleButton();
            garvanexLine1 = new GarvanexLine();
            _leftActionLayout = new GarvanexFlowLayoutPanel();
            _caption = new GarvanexLabel();
            _idCaption = new GarvanexLabel();
            _id = new GarvanexTextEdit();
            _scrollable.Panel.SuspendLayout();
            _scrollable.SuspendLayout();
            _table.SuspendLayout();
            ((ISupportInitialize)_title.Properties).BeginInit();
            ((ISupportInitialize)_severity.GridLookupEditProperties).BeginInit();
            ((ISupportInitialize)_showInMonitor.Properties).BeginInit();
            ((ISupportInitialize)_bottom).BeginInit();
            _bottom.SuspendLayout();
            _commandFlowLayout.SuspendLayout();
            _leftActionLayout.SuspendLayout();
            ((ISupportInitialize)_id.Properties).BeginInit();
            SuspendLayout();
            // 
            // _scrollable
            // 
            _scrollable.BackColor = Color.Transparent;
            resources.ApplyResources(_scrollable, "_scrollable");
            _scrollable.Name = "_scrollable";
            // 
            // _scrollable.Panel
            // 
            _scrollable.Panel.Controls.Add(_table);
            _scrollable.Panel.Controls.Add(_bottom);
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(_id, 1, 1);
            _table.Controls.Add(_title, 1, 2);
            _table.Controls.Add(_severity, 1, 4);
            _table.Controls.Add(_showInMonitor, 1, 3);
            _table.Controls.Add(garvanexLabel2, 0, 4);
            _table.Controls.Add(_titleCaption, 0, 2);
            _table.Controls.Add(_type, 1, 0);
            _table.Controls.Add(garvanexLabel5, 0, 0);
            _table.Controls.Add(garvanexLabel4, 0, 3);
            _table.Controls.Add(_idCaption, 0, 1);
            _table.LineColor = Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";
            // 
            // _title
            // 
            _title.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControl;
            _title.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelFormState;
            resources.ApplyResources(_title, "_title");
            _title.Name = "_title";
            _title.Properties.BorderStyle = BorderStyles.NoBorder;
            _title.Properties.UseReadOnlyAppearance = false;
            _title.Properties.ValidateOnEnterKey = true;
            // 
            // _severity
            // 
            resources.ApplyResources(_severity, "_severity");
            _severity.EditMaximumSize = new Size(380, 0);
            _severity.GridLookupEditProperties.BorderStyle =
                BorderStyles.NoBorder;
            _severity.GridLookupEditProperties.Buttons.AddRange(
                new EditorButton[]
                {
                    new EditorButton((ButtonPredefines)resources.GetObject("_severity.GridLookupEditProperties.Buttons"))
                });
            _severity.GridLookupEditProperties.IsInstantUpdate = false;
            _severity.GridLookupEditProperties.MaxRows = 10;
            _severity.IsCaptionVisible = false;
            _severity.IsDescriptionVisible = false;
            _severity.Name = "_severity";
            // 
            // _showInMonitor
            // 
            _showInMonitor.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorder;
            _showInMonitor.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelFormState;
            resources.ApplyResources(_showInMonitor, "_showInMonitor");
            _showInMonitor.Name = "_showInMonitor";
            _showInMonitor.Properties.Caption = resources.GetString("_showInMonitor.Properties.Caption");
            _showInMonitor.Properties.GlyphAlignment = ((HorzAlignment)(resources.GetObject("_showInMonitor.Properties.GlyphAlignment")));
            // 
            // garvanexLabel2
            // 
            garvanexLabel2.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorder;
            garvanexLabel2.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelTitle;
            resources.ApplyResources(garvanexLabel2, "garvanexLabel2");
            garvanexLabel2.Name = "garvanexLabel2";
            // 
            // _titleCaption
            // 
            _titleCaption.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorder;
            _titleCaption.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelTitle;
            resources.ApplyResources(_titleCaption, "_titleCaption");
            _titleCaption.Name = "_titleCaption";
            // 
            // _type
            // 
            _type.AllowGlyphSkinning = DefaultBoolean.False;
            _type.AllowHtmlString = true;
            _type.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorder;
            _type.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelValue;
            resources.ApplyResources(_type, "_type");
            _type.Name = "_type";
            // 
            // garvanexLabel5
            // 
            garvanexLabel5.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorder;
            garvanexLabel5.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelTitle;
            resources.ApplyResources(garvanexLabel5, "garvanexLabel5");
            garvanexLabel5.Name = "garvanexLabel5";
            // 
            // garvanexLabel4
            // 
            garvanexLabel4.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorder;
            garvanexLabel4.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelTitle;
            resources.ApplyResources(garvanexLabel4, "garvanexLabel4");
            garvanexLabel4.Name = "garvanexLabel4";
            // 
            // _bottom
            // 
            resources.ApplyResources(_bottom, "_bottom");
            _bottom.BorderStyle = BorderStyles.NoBorder;
            _bottom.ContentImageOffset = new Point(0, 0);
            _bottom.Controls.Add(_botomLine);
            _bottom.Controls.Add(_commandFlowLayout);
            _bottom.Name = "_bottom";
            // 
            // _botomLine
            // 
            resources.ApplyResources(_botomLine, "_botomLine");
            _botomLine.LineWidth = 1;
            _botomLine.Name = "_botomLine";
            _botomLine.Orientation = Orientation.Horizontal;
            // 
            // _commandFlowLayout
            // 
            resources.ApplyResources(_commandFlowLayout, "_commandFlowLayout");
            _commandFlowLayout.Controls.Add(_apply);
            _commandFlowLayout.Controls.Add(_cancel);
            _commandFlowLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorderNoColorChanges;
            _commandFlowLayout.Name = "_commandFlowLayout";
            // 
            // _apply
            // 
            resources.ApplyResources(_apply, "_apply");
            _apply.GarvanexControlProperties.ControlStyle = ControlStyleKind.ModalOkButton;
            _apply.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.BasicButton2;
            _apply.Name = "_apply";
            _apply.ShowFocusRectangle = DefaultBoolean.False;
            // 
            // _cancel
            // 
            resources.ApplyResources(_cancel, "_cancel");
            _cancel.GarvanexControlProperties.ControlStyle = ControlStyleKind.ModalOkButton;
            _cancel.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.BasicButton2;
            _cancel.Name = "_cancel";
            _cancel.ShowFocusRectangle = DefaultBoolean.False;
            // 
            // garvanexLine1
            // 
            resources.ApplyResources(garvanexLine1, "garvanexLine1");
            garvanexLine1.LineWidth = 1;
            garvanexLine1.Name = "garvanexLine1";
            garvanexLine1.Orientation = Orientation.Horizontal;
            // 
            // _leftActionLayout
            // 
            resources.ApplyResources(_leftActionLayout, "_leftActionLayout");
            _leftActionLayout.Controls.Add(_caption);
            _leftActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorderNoColorChanges;
            _leftActionLayout.Name = "_leftActionLayout";
            // 
            // _caption
            // 
            _caption.AutoEllipsis = true;
            _caption.GarvanexControlProperties.ControlStyle = ControlStyleKind.ModalCaption;
            _caption.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.NoBorderLabelTitle;
            resources.ApplyResources(_caption, "_caption");
            _caption.Name = "_caption";
            // 
            // _idCaption
            // 
            _idCaption.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControlWithoutBorder;
            _idCaption.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelTitle;
            resources.ApplyResources(_idCaption, "_idCaption");
            _idCaption.Name = "_idCaption";
            // 
            // _id
            // 
            _id.GarvanexControlProperties.ControlStyle = ControlStyleKind.EditControl;
            _id.GarvanexControlProperties.UiStyleConrtollerStyle = StyleControllers.Style.DetailedLabelFormState;
            resources.ApplyResources(_id, "_id");
            _id.Name = "_id";
            _id.Properties.BorderStyle = BorderStyles.NoBorder;
            _id.Properties.ReadOnly = true;
            _id.Properties.UseReadOnlyAppearance = false;
            _id.Properties.ValidateOnEnterKey = true;
            // 
            // StatusEditorView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_scrollable);
            Controls.Add(garvanexLine1);
            Controls.Add(_leftActionLayout);
            Name = "StatusEditorView";
            _scrollable.Panel.ResumeLayout(false);
            _scrollable.Panel.PerformLayout();
            _scrollable.ResumeLayout(false);
            _scrollable.PerformLayout();
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((ISupportInitialize)_title.Properties).EndInit();
            ((ISupportInitialize)_severity.GridLookupEditProperties).EndInit();
            ((ISupportInitialize)_showInMonitor.Properties).EndInit();
            ((ISupportInitialize)_bottom).EndInit();
            _bottom.ResumeLayout(false);
            _bottom.PerformLayout();
            _commandFlowLayout.ResumeLayout(false);
            _commandFlowLayout.PerformLayout();
            _leftActionLayout.ResumeLayout(false);
            _leftActionLayout.PerformLayout();
            ((ISupportInitialize)_id.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose when disposing is true.
        /// </summary>
        private IContainer components;
        private GarvanexFlowLayoutPanel _leftActionLayout;
        private GarvanexLabel _caption;
        private GarvanexLine garvanexLine1;
        private GarvanexScrollableControl _scrollable;
        private GarvanexPanel _bottom;
        private GarvanexLine _botomLine;
        private GarvanexFlowLayoutPanel _commandFlowLayout;
        /// <summary>
        /// Its text switches between the new and the not-new resource strings as IsNew changes.
        /// </summary>
        private GarvanexSimpleButton _apply;
        private GarvanexSimpleButton _cancel;
        /// <summary>
        /// Holds five rows and two columns, with captions in column 0 and values in column 1. The
        /// rows are, in order: type, ID, title, show-in-monitor check box and severity.
        /// </summary>
        private GarvanexTableLayoutPanel _table;
        private GarvanexCheckEdit _showInMonitor;
        private GarvanexLabel garvanexLabel2;
        /// <summary>
        /// Besides labelling the title row, its text is stored in the viewmodel's FieldNames under
        /// CustomTitle.
        /// </summary>
        private GarvanexLabel _titleCaption;
        /// <summary>
        /// After binding, its text is HTML: an image tag for the resource type followed by the
        /// escaped designer caption.
        /// </summary>
        private GarvanexLabel _type;
        private GarvanexLabel garvanexLabel5;
        private GarvanexLabel garvanexLabel4;
        /// <summary>
        /// A grid lookup with IsInstantUpdate off, at most 10 rows, and its caption and description
        /// hidden. Its entries are filled in BindViewModel, and its popup height follows the
        /// filtered rows.
        /// </summary>
        private GarvanexGridLookupEditBox2 _severity;
        /// <summary>
        /// Two-way bound to CustomTitle. When that value is blank, it shows the default title as a
        /// cue prompt.
        /// </summary>
        private GarvanexTextEdit _title;
        /// <summary>
        /// A read-only editor bound one way to the viewmodel's Token, so the user cannot change it
        /// here.
        /// </summary>
        private GarvanexTextEdit _id;
        private GarvanexLabel _idCaption;
    }
}
