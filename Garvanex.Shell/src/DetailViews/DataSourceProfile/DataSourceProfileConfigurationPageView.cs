/*
 * Lets the user set how raw input is read (text encoding, line ending, removal of non-printable
 * characters) and shows the loaded text in a read-only rich edit viewer. In that viewer, every
 * occurrence of the transaction begin and end rule texts is highlighted. The constructor sets up
 * the editors and layout. OnViewModelBinding then wires commands and property bindings to the view
 * model's DataProfileEditor and creates a RichTextBindingHelper. The helper copies
 * DataProfileEditor.Text into the viewer, rebuilds a sorted list of marks from the rule texts, and
 * paints translucent bands over them in the viewer's Paint event. Rebuilding happens at once when
 * the text changes, or after a 250 ms quiet period when the editor's state changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit.Menu;

namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile;

public partial class DataSourceProfileConfigurationPageView : Garvanex.Controls.Controls.GarvanexXtraView
{
    /// <summary>
    /// Each pair ties a rule flag to a context-menu item. OnViewModelBinding binds the item to
    /// SetRuleTextCommand with that flag as its parameter and adds it to the helper's popup menu.
    /// </summary>
    private readonly List<(PosConfigRuleFlags, DXMenuItem)> _ruleFlagMenuItems = new()
    {
        (PosConfigRuleFlags.BeginTransaction, new DXMenuItem("Transaction begin")),
        (PosConfigRuleFlags.EndHeader, new DXMenuItem("Header end")),
        (PosConfigRuleFlags.BeginDetail, new DXMenuItem("Detail begin")),
        (PosConfigRuleFlags.EndDetail, new DXMenuItem("Detail end")),
        (PosConfigRuleFlags.BeginFooter, new DXMenuItem("Footer begin")),
        (PosConfigRuleFlags.EndTransaction, new DXMenuItem("Transaction end")),
    };

    public DataSourceProfileConfigurationPageView()
    {
        InitializeComponent();

        // The lookup shows EncodingInfo.DisplayName and stores CodePage as its edit value, which
        // is bound to DataProfileEditor.CodePage.
        _encoding.Properties.Columns.Clear();
        _encoding.Properties.Columns.Add(new LookUpColumnInfo("DisplayName"));
        _encoding.Properties.DisplayMember = "DisplayName";
        _encoding.Properties.ValueMember = "CodePage";

        _encoding.Properties.DefaultUi();
        _encoding.Properties.SearchMode = SearchMode.AutoFilter;
        _encoding.Properties.TextEditStyle = TextEditStyles.Standard;
        _encoding.Properties.UseCustomDataAdapterFilter = true;
        // Offers every encoding that Encoding.GetEncodings reports for the running platform.
        _encoding.Properties.DataSource = new List<EncodingInfo>(Encoding.GetEncodings());

        _lineEnding.Properties.FormatForLookupEntry();
        _lineEnding.Properties.DefaultUi();

        _lineEnding.EditValueChanged += _lineEnding_EditValueChanged;

        // Caps the parameters table at padding plus the encoding editor's maximum width plus the
        // detect button, each with its margins. _topContainer_SplitterMoving uses this same width
        // as the limit for the splitter.
        _parametersTable.MaximumSize = new Size(_parametersTable.Padding.Horizontal + _encoding.MaximumSize.Width + _encoding.Margin.Horizontal + +_detectLineEnding.Width + _detectLineEnding.Margin.Horizontal, 0);

        _topContainer.Panel1.MinSize = _parametersTable.MinimumSize.Width;
        _topContainer.SplitterMoving += _topContainer_SplitterMoving;

        _richEdit.SelectionChanged += OnRichEditOnSelectionChanged;

        // Size changes of the button table or its scroll container, and handle creation, all lead
        // to one deferred width update. The direct call returns early until a handle exists, which
        // is why HandleCreated is also subscribed.
        _loadButtonsTable.SizeChanged += _loadButtonsTable_SizeChanged;
        _garvanexXtraScrollableControl1.SizeChanged += _loadButtonsTable_SizeChanged;
        HandleCreated += _loadButtonsTable_SizeChanged;
        _loadButtonsTable_SizeChanged(_loadButtonsTable, EventArgs.Empty);

        _topContainer.Panel1.AutoScroll = true;

        ViewModelBinding += OnViewModelBinding;
    }

    /// <summary>
    /// Set while an update is posted, so a burst of size events leads to one
    /// UpdateLoadButtonsTableSize call.
    /// </summary>
    private bool _loadButtonsTableSizeUpdatePending;

    /// <summary>
    /// BeginInvoke needs a window handle, hence the IsHandleCreated check. The flag is cleared
    /// before the IsDisposed check so a later event can post again even if this run is skipped.
    /// </summary>
    private void _loadButtonsTable_SizeChanged(object sender, EventArgs e)
    {
        if (_loadButtonsTableSizeUpdatePending || !IsHandleCreated) { return; }
        _loadButtonsTableSizeUpdatePending = true;
        BeginInvoke(() =>
        {
            _loadButtonsTableSizeUpdatePending = false;
            if (IsDisposed) { return; }
            UpdateLoadButtonsTableSize();
        });
    }

    /// <summary>
    /// Sizes the scroll container so its display area fits the button table's preferred width, plus
    /// whatever the container takes beyond its display rectangle. Example: a container 120 wide
    /// with a 103-wide display rectangle and a preferred width of 110 gives 120 + 110 - 103 = 127,
    /// and Max(110, 127) = 127.
    /// </summary>
    private void UpdateLoadButtonsTableSize()
    {
        int preferredWidth = _loadButtonsTable.GetPreferredSize(Size.Empty).Width;
        int contentWidth = _garvanexXtraScrollableControl1.DisplayRectangle.Width;
        int scrollbarWidth = _garvanexXtraScrollableControl1.Width + preferredWidth - contentWidth;

        int width = Math.Max(preferredWidth, scrollbarWidth);
        // Leaving an equal width alone avoids raising SizeChanged and posting yet another update.
        if (_garvanexXtraScrollableControl1.Width == width) { return; }

        _garvanexXtraScrollableControl1.Width = width;
    }

    private void _lineEnding_EditValueChanged(object? sender, EventArgs e)
    {
        // The custom line-ending memo is visible only when the selected value is not one of
        // DataProfileEditor.BuiltInLineEndings.
        _customLineEnding.Visible = !DataProfileEditor.BuiltInLineEndings.Contains(_lineEnding.EditValue);
    }

    private void _topContainer_SplitterMoving(object sender, DevExpress.XtraEditors.SplitMovingEventArgs e)
    {
        // Cancels any drag that would make the left panel wider than the parameters table's
        // maximum width set in the constructor.
        if (e.CurrentPosition > _parametersTable.MaximumSize.Width)
        {
            e.Cancel = true;
        }
    }

    private void OnRichEditOnSelectionChanged(object? c, EventArgs eee)
    {
        // Selection changes before a view model is bound are ignored.
        if (ViewModel == null) { return; }

        ((DataSourceProfileConfigurationViewModel)ViewModel).DataProfileEditor.SelectionText = _richEdit.GetSelectionText();
    }

    private void OnViewModelBinding(object? sender, EventArgs e)
    {
        // The document is cleared before the selection is read, so SelectionText starts from the
        // cleared document.
        _richEdit.Document.Text = string.Empty;

        var context = (DataSourceProfileConfigurationViewModel)ViewModel!;
        context.DataProfileEditor.SelectionText = _richEdit.GetSelectionText();

        // The line-ending choices come from the editor and are assigned before the EditValue
        // binding below.
        _lineEnding.Properties.DataSource = context.DataProfileEditor.LineEndings;

        ControlBindings.AddCommandBinding(_loadFromDataSource, context.LoadFromDataProfileCommand);
        ControlBindings.AddCommandBinding(_saveToFile, context.SaveToFileCommand);
        ControlBindings.AddCommandBinding(_loadFromFile, context.LoadFromFileCommand);
        ControlBindings.AddCommandBinding(_clear, context.ClearCommand);
        ControlBindings.AddCommandBinding(_stop, context.StopCommand);
        ControlBindings.AddCommandBinding(_test, context.TestCommand);

        // Each editor's EditValue is bound to the DataProfileEditor property of the same meaning.
        ControlBindings.AddBinding(_encoding, x => x.EditValue, context.DataProfileEditor, x => x.CodePage);
        ControlBindings.AddBinding(_lineEnding, x => x.EditValue, context.DataProfileEditor, x => x.LineEndingType);
        ControlBindings.AddBinding(_customLineEnding, x => x.EditValue, context.DataProfileEditor, x => x.CustomLineEnding);
        ControlBindings.AddBinding(_removeNonPrintableCharacters, x => x.EditValue, context.DataProfileEditor, x => x.RemoveNonPrintableCharacters);
        ControlBindings.AddCommandBinding(_detectLineEnding, context.DataProfileEditor.DetectLineEndingCommand);

        // The helper copies the editor text into the viewer and subscribes to model and viewer
        // events right away. Registering it with ControlBindings places it next to the other
        // bindings; its Dispose removes those subscriptions.
        var richTextBindingHelper = new RichTextBindingHelper(_richEdit, context);

        // Rule-flag items are appended after the helper's "Auto scroll" item.
        foreach ((PosConfigRuleFlags ruleFlags, DXMenuItem menuItem)  in _ruleFlagMenuItems)
        {
            ControlBindings.AddCommandBinding(menuItem, context.DataProfileEditor.SetRuleTextCommand, parameter: ruleFlags);
            richTextBindingHelper.Menu.Items.Add(menuItem);
         }

        ControlBindings.Register(richTextBindingHelper);


        // Maps editor property names to the captions shown on this page. CustomLineEnding reuses
        // the line-ending caption because it has no label of its own.
        context.DataProfileEditor.FieldNames["CodePage"] = _encodingCaption.Text;
        context.DataProfileEditor.FieldNames["LineEndingType"] = _lineEndingCaption.Text;
        context.DataProfileEditor.FieldNames["CustomLineEnding"] = _lineEndingCaption.Text;

        // The mappings view model and an error manager reading from ViewModel are set up inside an
        // UpdateScope on the context.
        using (var scope = new UpdateScope(context))
        {
            _mappingsView.ViewModel = context.DataProfileEditor.MappingsViewModel;

            var errorManager = new Garvanex.Controls.Helpers.DxPropertyErrorManager(this);
            errorManager.DataSource = ViewModel;
            ControlBindings.Register(errorManager);
        }
    }
    

    /// <summary>
    /// Keeps the viewer text in step with DataProfileEditor.Text, finds the matches of the
    /// transaction begin and end rule texts, and paints them. It also supplies the viewer's context
    /// menu.
    /// </summary>
    private class RichTextBindingHelper : CommandViewModel, IDisposable
    {
        /// <summary>
        /// Format creates marks only of the two transaction types. Any type put into _marks needs a
        /// FormatMap entry, because Paint indexes FormatMap directly.
        /// </summary>
        private enum MarkType
        {
            BeginTransaction = 1,
            EndTransaction,
            BeginDetail,
            EndDetail,

            Lf,
            Cr,
            CrLf,
        }

        private class Mark
        {
            public MarkType MarkType { get; }
            public DevExpress.XtraRichEdit.API.Native.DocumentRange Range { get; }

            public Mark(MarkType markType, DevExpress.XtraRichEdit.API.Native.DocumentRange range)
            {
                MarkType = markType;
                Range = range;
            }
        }

        private class MarkFormat
        {
            public Color Color { get; set; }
        }

        /// <summary>
        /// An alpha of 100 out of 255 keeps the text under a band readable.
        /// </summary>
        private static readonly Dictionary<MarkType, MarkFormat> FormatMap = new()
        {
            {MarkType.BeginTransaction, new MarkFormat(){ Color = Color.FromArgb(100, Color.Green)}},
            {MarkType.EndTransaction, new MarkFormat(){ Color = Color.FromArgb(100, Color.DarkOrchid)}},
            {MarkType.BeginDetail, new MarkFormat(){ Color = Color.FromArgb(100, Color.Orange)}},
            {MarkType.EndDetail, new MarkFormat(){ Color = Color.FromArgb(100, Color.Coral)}},
        };

        /// <summary>
        /// Rebuilt by Format in ascending start offset and read by _richEdit_Paint.
        /// </summary>
        private readonly List<Mark> _marks = new List<Mark>();
        private readonly DXMenuCheckItem _autoScrollMenuCheckItem;
        private readonly DataSourceProfileConfigurationViewModel _model;
        private readonly GarvanexRichEditViewerControl _richEdit;
        private readonly System.Windows.Forms.Timer _timer;
        
        public readonly RichEditPopupMenu Menu;

        private bool _isDisposed;

        /// <summary>
        /// "Auto scroll" starts checked. The timer is only started by ScheduleReformat and stopped
        /// by DoFormat and Unsubscribe.
        /// </summary>
        public RichTextBindingHelper(GarvanexRichEditViewerControl richEdit, DataSourceProfileConfigurationViewModel model)
        {
            _richEdit = richEdit;
            _model = model;

            _richEdit.Text = _model.DataProfileEditor.Text;
            Subscribe();
         
            _timer = new System.Windows.Forms.Timer {Interval = 250};
            _timer.Tick += _timer_Tick;

            Menu = new RichEditPopupMenu();
            Menu.Items.Add(_autoScrollMenuCheckItem = new DXMenuCheckItem("Auto scroll", true));
        }

        /// <summary>
        /// Repeated calls do nothing. The rule-flag items belong to the view's _ruleFlagMenuItems
        /// list and are detached from the menu before it is disposed.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) { return; }
            _isDisposed = true;

            Unsubscribe();
            
            Menu.Items.Clear();
            Menu.Dispose();
        }

        /// <summary>
        /// Restarting the timer pushes the tick 250 ms past the latest call. For example, five
        /// state changes 100 ms apart give a single Format, 250 ms after the last one.
        /// </summary>
        private void ScheduleReformat()
        {
            _timer.Stop();
            _timer.Start();
        }

        private void _timer_Tick(object? sender, EventArgs e)
        {
            DoFormat();
        }

        /// <summary>
        /// Stopping the timer first keeps a pending tick from formatting a second time. Invalidate
        /// is posted so the repaint runs after the caller's BeginUpdate/EndUpdate block has ended.
        /// </summary>
        public void DoFormat()
        {
            _timer.Stop();
            Format();
            _richEdit.BeginInvoke(() =>
            {
                _richEdit.Invalidate();
            });
        }

        private void Subscribe()
        {
            _model.PropertyChanged += _model_PropertyChanged;
            _model.DataProfileEditor.PropertyChanged += DataProfileEditor_PropertyChanged;
            _model.DataProfileEditor.StateChanged += DataProfileEditor_StateChanged;
            _model.DataUpdated += model_DataUpdated;
            _richEdit.Paint += _richEdit_Paint;

            _richEdit.PopupMenuShowing += _richEdit_PopupMenuShowing;
        }

        /// <summary>
        /// Stopping the timer ensures no tick formats after the helper is detached.
        /// </summary>
        private void Unsubscribe()
        {
            _timer.Stop();

            _model.DataUpdated -= model_DataUpdated;
            _model.DataProfileEditor.PropertyChanged -= DataProfileEditor_PropertyChanged;
            _model.DataProfileEditor.StateChanged -= DataProfileEditor_StateChanged;
            _model.PropertyChanged -= _model_PropertyChanged;
            _richEdit.PopupMenuShowing -= _richEdit_PopupMenuShowing;
            _richEdit.Paint -= _richEdit_Paint;
        }

        private void _model_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Draws over the viewer's own painting, with the graphics state saved and restored and
        /// clipping limited to the client bounds. Only marks that intersect the visible pages are
        /// drawn.
        /// </summary>
        private void _richEdit_Paint(object? sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (_marks.Count == 0)
            {
                return;
            }

            var state = e.Graphics.Save();
            try
            {
                using (var shrunkRegion = e.Graphics.Clip = new Region(_richEdit.ClientBounds))
                {
                    var visiblePagesRange = _richEdit.ActiveView.GetVisiblePagesRange();
                    foreach (var mark in _marks)
                    {
                        if (RichEditHelpers.Intersects(visiblePagesRange, mark.Range))
                        {
                            var markFormat = FormatMap[mark.MarkType];

                            Rectangle start;
                            Rectangle end;

                            // A mark that starts above and ends below the visible pages fills the
                            // whole client area from the view's left edge.
                            if (mark.Range.Start < visiblePagesRange.Start
                                && mark.Range.End   > visiblePagesRange.End)
                            {
                                var rect = Rectangle.FromLTRB(_richEdit.ViewBounds.Left, _richEdit.ClientBounds.Top, _richEdit.ClientBounds.Right, _richEdit.ClientBounds.Bottom);
                                using (var brush = new SolidBrush(markFormat.Color))
                                {
                                    e.Graphics.FillRectangle(brush, rect);
                                }

                                continue;
                            }
                            
                            // When the mark starts above the visible area, a 1-pixel line at the
                            // client top stands in for its start.
                            if (mark.Range.Start < visiblePagesRange.Start)
                            {
                                start = Rectangle.FromLTRB(_richEdit.ViewBounds.Left, _richEdit.ClientBounds.Top, _richEdit.ClientBounds.Right, _richEdit.ClientBounds.Bottom);
                                start.Height = 1;
                            }
                            else
                            {
                                start = _richEdit.GetLayoutPhysicalBoundsFromPositionWithOffset(mark.Range.Start);
                            }

                            // When the mark ends below the visible area, a 1-pixel line just under
                            // the client bottom stands in for its end, so the band runs to the
                            // bottom.
                            if (mark.Range.End > visiblePagesRange.End)
                            {
                                end = Rectangle.FromLTRB(_richEdit.ViewBounds.Left, _richEdit.ClientBounds.Top, _richEdit.ClientBounds.Right, _richEdit.ClientBounds.Bottom);
                                end.Offset(0, end.Height);
                                end.Height = 1;
                            }
                            else
                            {
                                end = _richEdit.GetLayoutPhysicalBoundsFromPositionWithOffset(mark.Range.End);
                            }

                            using (var brush = new SolidBrush(markFormat.Color))
                            {
                                // Start and end on the same line give one rectangle from
                                // start.Left to end.Left.
                                if (end.Y == start.Y)
                                {
                                    var rect = Rectangle.FromLTRB(start.Left, start.Top, end.Left, end.Bottom);
                                    e.Graphics.FillRectangle(brush, rect);
                                    continue;
                                }

                                {
                                    // Otherwise three pieces are drawn. Example: start at Y 10 and
                                    // X 40, end at Y 58 and X 25, line height 16. The first line
                                    // is filled from X 40 to the right edge over Y 10–26, the last
                                    // line from the left edge to X 25 over Y 58–74, and the block
                                    // between them over Y 26–58.
                                    var rect = Rectangle.FromLTRB(start.Left, start.Top, _richEdit.ClientBounds.Right, start.Bottom);
                                    e.Graphics.FillRectangle(brush, rect);
                                }
                                {
                                    var rect = Rectangle.FromLTRB(_richEdit.ViewBounds.Left, end.Top, end.Left, end.Bottom);
                                    e.Graphics.FillRectangle(brush, rect);
                                }
                                if (start.Bottom < end.Top)
                                {
                                    var rect = Rectangle.FromLTRB(_richEdit.ViewBounds.Left, start.Bottom, _richEdit.ClientBounds.Right, end.Top);
                                    e.Graphics.FillRectangle(brush, rect);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                e.Graphics.Restore(state);
            }
        }

        private void _richEdit_PopupMenuShowing(object? sender, DevExpress.XtraRichEdit.PopupMenuShowingEventArgs e)
        {
            // Replaces the viewer's default context menu with this helper's menu.
            e.Menu = Menu;
        }

        /// <summary>
        /// Only Text changes matter here. The new text replaces the viewer content and is formatted
        /// at once.
        /// </summary>
        private void DataProfileEditor_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_model.DataProfileEditor.Text))
            {
                _richEdit.BeginUpdate();
                _richEdit.Document.BeginUpdate();
                try
                {
                    // Caret, selection and the caret's on-screen bounds are captured before the
                    // text is replaced, so they can be restored afterwards.
                    var s = _richEdit.Document.CaretPosition;
                    var t = _richEdit.Document.Selection;

                    var bounds = _richEdit.GetBoundsFromPosition(s);

                    _richEdit.Text = _model.DataProfileEditor.Text;
                    DoFormat();

                    // Outside of data reception, nothing more is done; the finally block still
                    // ends both updates.
                    if (!_model.IsReceivingData)
                    {
                        return;
                    }

                    // With auto scroll on, the view is scrolled to the end of the document before
                    // the caret and selection are put back.
                    if (_autoScrollMenuCheckItem.Checked)
                    {
                        _richEdit.Document.CaretPosition = _richEdit.Document.Range.End;
                        _richEdit.ScrollToCaret();
                    }

                    _richEdit.Document.CaretPosition = s;
                    _richEdit.Document.Selection = t;

                    if (!_autoScrollMenuCheckItem.Checked)
                    {
                        // Without auto scroll, the view is scrolled by the caret's vertical shift
                        // from before the change, converted to pixels. Example: a caret bound Y
                        // that moves from 300 to 420 scrolls by the pixel value of 120, so the
                        // visible content stays in place.
                        var offset = _richEdit.GetBoundsFromPosition(_richEdit.Document.CaretPosition);
                        var command = new DevExpress.XtraRichEdit.Commands.ScrollVerticallyByPhysicalOffsetEnsurePageGenerationCommand(_richEdit)
                        {
                            PhysicalOffset = DevExpress.Office.Utils.Units.DocumentsToPixels(offset.Y - bounds.Y, _richEdit.DpiX)
                        };
                        command.Execute();
                    }
                }
                finally
                {
                    _richEdit.Document.EndUpdate();
                    _richEdit.EndUpdate();
                }
            }
        }

        private void DataProfileEditor_StateChanged(object? sender, EventArgs e)
        {
            // State changes are debounced instead of formatted at once.
            ScheduleReformat();
        }

        /// <summary>
        /// Exactly one mappings item must exist for each of BeginTransaction and EndTransaction,
        /// since Single throws otherwise. Each item's rule text is searched case-sensitively, and
        /// all matches of both flags are merged and sorted by start offset.
        /// </summary>
        private void Format()
        {
            _marks.Clear();

            List<Mark> Map(IList<DevExpress.XtraRichEdit.API.Native.DocumentRange>? list, MarkType markType)
            {
                // A null result from GetRanges maps to no marks.
                return (list ?? Array.Empty<DevExpress.XtraRichEdit.API.Native.DocumentRange>()).Select(x => new Mark(markType, x)).ToList();
            }


            var item = _model.DataProfileEditor.GetMappingsTableItems(PosConfigRuleFlags.BeginTransaction).Single();
            var list = GetRanges(item.RuleEditor.Text);
            var begin = Map(list, MarkType.BeginTransaction);

            item = _model.DataProfileEditor.GetMappingsTableItems(PosConfigRuleFlags.EndTransaction).Single();
            list = GetRanges(item.RuleEditor.Text);
            var end = Map(list, MarkType.EndTransaction);

            var sort = begin.Concat(end).OrderBy(x => x.Range.Start.ToInt()).ToList();
                
            _marks.AddRange(sort);
        }

        /// <summary>
        /// An empty rule text, or a viewer without a document, yields null, meaning no matches.
        /// </summary>
        private IList<DevExpress.XtraRichEdit.API.Native.DocumentRange>? GetRanges(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            if (_richEdit.Document == null) return null;
            return _richEdit.Document.FindAll(text, DevExpress.XtraRichEdit.API.Native.SearchOptions.CaseSensitive);
        }

        private void model_DataUpdated(object? sender, DataSourceProfileConfigurationViewModel.DataUpdatedArgs e)
        {
        }
    }
}
