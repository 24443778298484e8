/*
 * Builds a form with a title, a description and a system lookup in a table along the top, and a
 * placeholder that fills the rest and shows the connection settings view. The constructor creates
 * and lays out the controls. BindViewModel then ties them to the view model: text edits write back
 * on each change, the lookup is filled from the view model's system types, and the placeholder
 * receives whatever ConfigViewModel holds.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig
{
    /// <summary>
    /// Shows an <see cref="AccessControlConfigDetailViewModel"/>: title, description, the system (fixed
    /// once saved) and below them the view of the system's connection settings.
    /// </summary>
    public class AccessControlConfigDetailView : DetailView
    {
        private readonly TableLayoutPanel _table;
        private readonly GarvanexTextBox _title;
        private readonly GarvanexTextBox _description;
        private readonly GarvanexLookupEditBox _systemType;
        private readonly PlaceHolderView _config;

        public AccessControlConfigDetailView()
        {
            // One column at 100 percent, so each editor row takes the full width of the table.
            // AutoSize lets the docked table grow to the height of its three rows.
            _table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _title = new GarvanexTextBox { Name = "_title", Caption = Resources.ResourceView_TitleColumn_Caption, AutoSize = true, EditMaximumSize = new Size(380, 0) };
            _description = new GarvanexTextBox { Name = "_description", Caption = Resources.AccessControlConfigurationView_DescriptionColumn_Caption, AutoSize = true, EditMaximumSize = new Size(380, 0) };
            _systemType = new GarvanexLookupEditBox { Name = "_systemType", Caption = Resources.AccessControlConfigDetailView_SystemType_Caption, AutoSize = true, EditMaximumSize = new Size(380, 0) };
            _systemType.LookUpEdit.Properties.DefaultUi();
            _systemType.LookUpEdit.Properties.FormatForLookupEntry();
            _table.Controls.Add(_title, 0, 0);
            _table.Controls.Add(_description, 0, 1);
            _table.Controls.Add(_systemType, 0, 2);
            _config = new PlaceHolderView { Name = "_config", Dock = DockStyle.Fill, UseDefaultBindings = true };

            // The Fill placeholder is added before the Top table. Docking is laid out starting
            // from the last-added control, so the table takes its height first and the placeholder
            // gets what remains.
            Controls.Add(_config);
            Controls.Add(_table);
            Name = "AccessControlConfigDetailView";
            Size = new Size(520, 480);
            ViewModelType = typeof(AccessControlConfigDetailViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (AccessControlConfigDetailViewModel)ViewModel;

            // OnPropertyChanged pushes each keystroke into the view model instead of waiting for
            // the editor to lose focus.
            ControlBindings.AddBinding(_title.Edit, x => x.EditValue, viewModel, x => x.Title, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_description.Edit, x => x.EditValue, viewModel, x => x.Description, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // The entries are set before EditValue is bound, so the value written by the binding
            // already has an entry to show. Each entry's text is the enum's display name.
            _systemType.LookUpEdit.Properties.DataSource = viewModel.SystemTypes.ToLookupEntryList(x => x, x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
            ControlBindings.AddBinding(_systemType.LookUpEdit, x => x.EditValue, viewModel, x => x.SystemType, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // The system can be chosen only while the configuration is new. After it is saved, the
            // lookup stays read-only.
            ControlBindings.AddOneWayBinding(_systemType.LookUpEdit, x => x.ReadOnly, viewModel, x => x.IsNew, x => !x);
            // The placeholder swaps its shown view whenever ConfigViewModel changes. The cast is
            // needed because the placeholder takes any object.
            ControlBindings.AddOneWayBinding(_config, x => x.ViewModel, viewModel, x => x.ConfigViewModel, x => (object)x);

            // Error messages about Title then name the field by the caption the user sees.
            viewModel.FieldNames[nameof(viewModel.Title)] = _title.Caption;
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }
    }
}
