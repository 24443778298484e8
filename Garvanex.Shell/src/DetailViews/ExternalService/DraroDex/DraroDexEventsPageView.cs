/*
 * Builds the events page once and wires it to a DraroDexEventsPageViewModel when it is bound. The
 * table view receives TableViewModel, the editor panel binds to EditorViewModel, and the top label
 * binds to DataErrorMessage. Unbinding detaches the table and clears every binding, so a later
 * bind starts fresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DraroDex.Serialization;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex
{
    /// <summary>
    /// Events page of a DraroDex service: the table of its events, the editor of the selected one
    /// below it, and the error of the last service-description request above it.
    /// </summary>
    public class DraroDexEventsPageView : DetailView
    {
        private readonly GarvanexLabel _error;
        private readonly DraroDexEventsTableView _table;
        private readonly GarvanexTableLayoutPanel _editor;
        private readonly GarvanexTextBox _name;
        private readonly GarvanexLookupEditBox2 _alarmType;
        private readonly GarvanexSimpleButton _apply;
        private readonly GarvanexSimpleButton _cancel;

        public DraroDexEventsPageView()
        {
            Name = "DraroDexEventsPageView";
            // The label is visible only while DataErrorMessage is non-empty, through the one-way
            // binding on Visible.
            _error = new GarvanexLabel { Name = "_error", Dock = DockStyle.Top, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, ForeColor = Color.Firebrick };
            _table = new DraroDexEventsTableView { Name = "_table", Dock = DockStyle.Fill };
            _name = new GarvanexTextBox { Name = "_name", Caption = Resources.TitleColumn_Caption, EditMaximumSize = new Size(380, 0), Dock = DockStyle.Top, AutoSize = true };
            _alarmType = new GarvanexLookupEditBox2 { Name = "_alarmType", Caption = "Alarm type", EditMaximumSize = new Size(380, 0), Dock = DockStyle.Top, AutoSize = true };
            _alarmType.LookUpEdit.Properties.DefaultUi();
            _alarmType.LookUpEdit.Properties.FormatForLookupEntry();
            _apply = new GarvanexSimpleButton { Name = "_apply", Text = Resources.DraroDexEventsPageView_Apply, AutoSize = true };
            _cancel = new GarvanexSimpleButton { Name = "_cancel", Text = Resources.DraroDexEventsPageView_Cancel, AutoSize = true };
            // The panel flows right to left, and Cancel is added first. Cancel therefore sits at
            // the right edge with Apply to its left.
            var buttons = new FlowLayoutPanel { Name = "_buttons", Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(_cancel);
            buttons.Controls.Add(_apply);
            // The panel holds one column, so name, alarm type and buttons stack top to bottom in
            // the order they are added.
            _editor = new GarvanexTableLayoutPanel { Name = "_editor", Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
            _editor.Controls.Add(_name);
            _editor.Controls.Add(_alarmType);
            _editor.Controls.Add(buttons);

            // WinForms docks the last-added control first. _error takes the top edge, _editor the
            // bottom, and _table fills what is left.
            Controls.Add(_table);
            Controls.Add(_editor);
            Controls.Add(_error);
            Size = new Size(520, 420);

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (DraroDexEventsPageViewModel)ViewModel;
            var editor = viewModel.EditorViewModel;
            // The table gets its own view model; it is not bound through ControlBindings and is
            // detached by hand on unbinding.
            _table.ViewModel = viewModel.TableViewModel;
            ControlBindings.AddOneWayBinding(_error, x => x.Text, viewModel, x => x.DataErrorMessage);
            ControlBindings.AddOneWayBinding(_error, x => x.Visible, viewModel, x => x.DataErrorMessage, x => !string.IsNullOrEmpty(x));

            // The lookup list is editor.AlarmTypes, which Read resets each time a new row is set.
            ControlBindings.BindLookupValues(_alarmType.LookUpEdit, editor.AlarmTypes, () => editor.AlarmType);
            ControlBindings.AddBinding(_name.TextEdit, x => x.EditValue, editor, x => x.Name, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_alarmType.LookUpEdit, x => x.EditValue, editor, x => x.AlarmType, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // The whole editor panel is enabled only while a row is set, which matches the HasItem
            // check of both commands.
            ControlBindings.AddOneWayBinding(_editor, x => x.Enabled, editor, x => x.HasItem);
            ControlBindings.AddCommandBinding(_apply, editor.ApplyCommand);
            ControlBindings.AddCommandBinding(_cancel, editor.CancelCommand);
            // Maps the property name Name to the caption of the name box.
            editor.FieldNames[nameof(DraroDexEventsEditorViewModel.Name)] = _name.Caption;
            // Reports the editor view model's property errors, such as the empty-name rule, on
            // this view.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = editor });
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            // Setting the table's view model to null makes the table let go of the old rows before
            // the other bindings are cleared.
            _table.ViewModel = null;
            ControlBindings.Clear();
        }
    }
}
