/*
 * Shows log lines in a read-only rich-edit control, appending them in batches. Lines come from the
 * bound LogViewModel, either its whole history at binding time or new batches through LogAdded.
 * They are queued, and Process drains the queue 100 at a time. Each batch is built into RTF on a
 * worker thread and appended on the UI thread. A CancellationTokenSource both marks a running
 * drain loop and lets unbinding stop it. Cleared empties the queue and the document, and the
 * context menu toggles autoscroll or asks the view model to clear.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Menu;

namespace Garvanex.Shell.Views.TableViews.Monitoring.Devices
{
  public class LogView : GarvanexXtraView, IDialogView
  {
    /// <summary>
    /// Holds lines not yet rendered. It is read and written only on the UI thread, because
    /// GetEvents runs before Task.Run.
    /// </summary>
    private readonly Queue<LogLine> _events = new Queue<LogLine>();
    private bool _autoscroll = true;
    /// <summary>
    /// Non-null only while a Process loop is running, which stops a second loop from starting.
    /// </summary>
    private CancellationTokenSource _cts;
    private System.ComponentModel.IContainer components;
    private GarvanexRichEditViewerControl _richEdit;

    public LogView()
    {
      InitializeComponent();
      _richEdit.DocumentLoaded += _richEdit_DocumentLoaded;
      _richEdit.EmptyDocumentCreated += _richEdit_EmptyDocumentCreated;
      _richEdit.Options.Behavior.Open = DocumentCapability.Disabled;
      _richEdit.Options.Behavior.CreateNew = DocumentCapability.Disabled;
      _richEdit.Options.Behavior.Save = DocumentCapability.Disabled;
      _richEdit.Options.Behavior.SaveAs = DocumentCapability.Disabled;
      _richEdit.Options.Behavior.Drop = DocumentCapability.Disabled;
      _richEdit.Options.Behavior.Paste = DocumentCapability.Disabled;
      _richEdit.Options.Behavior.Zooming = DocumentCapability.Disabled;
      _richEdit.ReadOnly = true;
      // The handlers are attached first, so the new empty document gets the default format.
      _richEdit.CreateNewDocument();
      _richEdit.PopupMenuShowing += _richEdit_PopupMenuShowing;
      ViewModelBinding += LogView_ViewModelBinding;
      ViewModelUnbinding += LogView_ViewModelUnbinding;
    }

    public IDialogViewModel DialogViewModel
    {
      get { return ViewModel as IDialogViewModel; }
    }

    public IButtonControl AcceptButton
    {
      get { return null; }
    }

    public IButtonControl CancelButton
    {
      get { return null; }
    }

    private void _richEdit_DocumentLoaded(object sender, EventArgs e)
    {
      ApplyDefaultDocumentFormat();
    }

    private void _richEdit_EmptyDocumentCreated(object sender, EventArgs e)
    {
      ApplyDefaultDocumentFormat();
    }

    private void _richEdit_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
      // Replaces the built-in menu with one that holds only Autoscroll and Clear.
      e.Menu = new RichEditPopupMenu();
      e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuCheckItem("Autoscroll", _autoscroll, null,
        (s, ea) => { _autoscroll = !_autoscroll; UpdateCaretPosition(); }));
      // Clearing goes through the view model so its history empties too; the view empties itself
      // in vm_Cleared.
      e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Clear", (s, ea) => Clear()));
    }

    private void ApplyDefaultDocumentFormat()
    {
      _richEdit.Document.DefaultCharacterProperties.FontName = "Courier New";
      _richEdit.Document.Unit = DevExpress.Office.DocumentUnit.Document;
      // The page width is 8000 pixels converted to document units, which matches the Unit set just
      // above.
      const float p = 8000;
      var d = DevExpress.XtraPrinting.GraphicsUnitConverter.Convert(p, GraphicsUnit.Pixel, GraphicsUnit.Document);
      _richEdit.Document.Sections[0].Page.Width = d;
    }

    private void Clear()
    {
      var vm = ViewModel as LogViewModel;
      if (vm == null)
        return;
      vm.Clear();
    }

    private List<LogLine> GetEvents(int maxCount)
    {
      var result = new List<LogLine>();
      // Takes lines from the front in arrival order. For example, with 250 queued and maxCount
      // 100, it returns 100 and leaves 150.
      while (_events.Count > 0 && result.Count < maxCount)
        result.Add(_events.Dequeue());
      return result;
    }

    private Color? GetForeColor(EventSeverity severity)
    {
      switch (severity)
      {
        case EventSeverity.Trace:
          return Color.DarkGray;
        case EventSeverity.Info:
          return Color.DarkBlue;
        case EventSeverity.Warning:
          return Color.DarkOrange;
        case EventSeverity.Error:
          return Color.Red;
        default:
          return null;
      }
    }

    /// <summary>
    /// Builds the RTF in a separate document server, so this can run off the UI thread.
    /// </summary>
    private String GetRtfText(IList<LogLine> log, bool firstLine, CancellationToken cancellationToken)
    {
      using (var server = new RichEditDocumentServer())
      {
        var doc = server.Document;
        doc.BeginUpdate();
        try
        {
          for (var i = 0; i < log.Count; i++)
          {
            // Cancellation is checked per line, and the OperationCanceledException thrown here is
            // caught in Process.
            cancellationToken.ThrowIfCancellationRequested();
            
            var lineData = log[i];
            // The first line of a batch meant for an empty document gets no leading break. An
            // empty document has Range.Length 1, its final paragraph mark. Every other line starts
            // with CRLF, so lines stay separate across batches.
            var line = (firstLine && i == 0) ? lineData.Text : "\r\n" + lineData.Text;
            var range = doc.AppendText(line);
            var color = GetForeColor(lineData.Severity);
            // A severity with no mapped color keeps the default text color.
            if (!color.HasValue)
              continue;
            var characterProperties = doc.BeginUpdateCharacters(range);
            try
            {
              characterProperties.ForeColor = color;
            }
            finally
            {
              doc.EndUpdateCharacters(characterProperties);
            }
          }
        }
        finally
        {
          doc.EndUpdate();
        }
        return doc.GetRtfText(doc.Range);
      }
    }

    private void LogView_ViewModelBinding(object sender, EventArgs e)
    {
      var vm = ViewModel as LogViewModel;
      if (vm == null)
        return;
      vm.LogAdded += VmLogAdded;
      vm.Cleared += vm_Cleared;
      // Starts over from the view model's full history, so lines queued for an earlier model are
      // dropped.
      _events.Clear();
      foreach (var ev in vm.Events)
        _events.Enqueue(ev);
      Process();
    }

    private void LogView_ViewModelUnbinding(object sender, EventArgs e)
    {
      var vm = ViewModel as LogViewModel;
      if (vm != null)
      {
        vm.LogAdded -= VmLogAdded;
        vm.Cleared -= vm_Cleared;
        // Stops the running loop, which swallows the cancellation and resets _cts.
        if (_cts != null)
          _cts.Cancel();
      }
      ControlBindings.Clear();
    }

    private async void Process()
    {
      // If a loop is already running, new lines just wait in the queue. The running loop picks
      // them up because it rechecks _events.Count on every pass.
      if (_cts == null)
      {
        _cts = new CancellationTokenSource();
        var cancellationToken = _cts.Token;
        try
        {

          while (_events.Count > 0 && !cancellationToken.IsCancellationRequested)
          {
            var document = _richEdit.Document;
            var events = GetEvents(100);
            // Whether this is the first line is decided on the UI thread before the worker starts.
            var rtfText = await Task.Run(() => GetRtfText(events, document.Range.Length == 1, cancellationToken), cancellationToken);
            // A batch that finishes after unbinding is thrown away instead of appended.
            cancellationToken.ThrowIfCancellationRequested();
            document.BeginUpdate();
            try
            {
              _richEdit.Document.AppendRtfText(rtfText);
              UpdateCaretPosition();
            }
            finally
            {
              document.EndUpdate();
            }
            // Yields between batches so the UI stays responsive during long drains.
            await Task.Yield();
          }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
          // Clearing the source lets a later call start a new loop, even after an exception.
          _cts = null;
        }
      }
    }

    private void UpdateCaretPosition()
    {
      if (!_autoscroll)
        return;
      var document = _richEdit.Document;
      // Scrolling while the caret sits at the start of the last paragraph brings that line into
      // view from its left edge. The caret is then moved to the end.
      document.CaretPosition = document.Paragraphs.Get(document.Range.End).Range.Start;
      _richEdit.ScrollToCaret();
      document.CaretPosition = document.Paragraphs.Get(document.Range.End).Range.End;
    }

    void vm_Cleared(object sender, EventArgs e)
    {
      // Drops pending lines as well as shown text, so nothing from before the clear gets appended
      // later from the queue.
      _events.Clear();
      var document = _richEdit.Document;
      document.Delete(document.Range);
    }

    private void VmLogAdded(object sender, LogEventArgs e)
    {
      // LogAdded delivers only the new batch, which is queued behind any lines still pending.
      foreach (var ev in e.Lines)
        _events.Enqueue(ev);
      Process();
    }

#region Component Designer generated code

    /// <summary>
    ///   Clean up any resources being used.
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

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      _richEdit = new Garvanex.Controls.Controls.GarvanexRichEditViewerControl();
      SuspendLayout();
      // 
      // _richEdit
      // 
      _richEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Draft;
      _richEdit.Dock = DockStyle.Fill;
      _richEdit.EnableToolTips = true;
      _richEdit.Location = new System.Drawing.Point(0, 0);
      _richEdit.Margin = new Padding(5);
      _richEdit.Name = "_richEdit";
      _richEdit.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
      _richEdit.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
      _richEdit.Size = new System.Drawing.Size(909, 475);
      _richEdit.TabIndex = 0;
      _richEdit.Views.DraftView.AllowDisplayLineNumbers = true;
      _richEdit.Views.DraftView.Padding = new Padding(0);
      _richEdit.Views.SimpleView.BackColor = Color.WhiteSmoke;
      _richEdit.Views.SimpleView.Padding = new Padding(5);
      // 
      // LogView
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_richEdit);
      Name = "LogView";
      Size = new System.Drawing.Size(909, 475);
      ResumeLayout(false);

    }
#endregion
  }
}
