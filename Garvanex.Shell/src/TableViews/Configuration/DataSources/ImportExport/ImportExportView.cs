/*
 * Dialog body for choosing whether to import or export a data source profile and its database. It
 * shows a heading, one check box for each part and an OK/Cancel footer. At binding, the heading
 * and captions are filled from the model. Each box writes its choice back at once, and each is
 * enabled only when the model reports that part exists. The IDialogView members hand the host the
 * model and the two footer buttons as accept and cancel buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport
{
    /// <summary>
    /// Shows an <see cref="ImportExportDialogViewModel"/>: one check box for the data source profile and
    /// one for its database, with OK and Cancel.
    /// </summary>
    public class ImportExportView : GarvanexXtraView, IDialogView
    {
        private readonly GarvanexLabel _heading;
        private readonly GarvanexCheckBox _dataSource;
        private readonly GarvanexCheckBox _database;
        private readonly DialogViewFooterControl _footer;

        public ImportExportView()
        {
            Name = "ImportExportView";
            _heading = new GarvanexLabel { Name = "_heading", Dock = DockStyle.Top, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, Padding = new Padding(12) };
            _dataSource = new GarvanexCheckBox { Name = "_dataSource", Dock = DockStyle.Top, AutoSize = true };
            _database = new GarvanexCheckBox { Name = "_database", Dock = DockStyle.Top, AutoSize = true };
            _footer = new DialogViewFooterControl { Name = "_footer", Dock = DockStyle.Bottom };
            // A single-column table stacks the two check boxes one under the other.
            var table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Fill, ColumnCount = 1, Padding = new Padding(12) };
            table.Controls.Add(_dataSource);
            table.Controls.Add(_database);
            // WinForms docks controls from the last added to the first. The Fill table is added
            // first, so it is docked last and takes only the space the bottom footer and top
            // heading leave.
            Controls.Add(table);
            Controls.Add(_footer);
            Controls.Add(_heading);
            // Initial size 420 by 200 pixels; the docked children share it.
            Size = new Size(420, 200);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (ImportExportDialogViewModel)ViewModel;
            _heading.Text = viewModel.Heading;
            // The localized formats get the profile and database titles, so each caption names the
            // item it selects.
            _dataSource.CheckEditProperties.Caption = string.Format(Resources.ImportExportView_DataSourceProfile_Format, viewModel.DataSourceTitle);
            _database.CheckEditProperties.Caption = string.Format(Resources.ImportExportView_Database_Format, viewModel.DatabaseTitle);
            // Updating on every property change puts the choice in the model as soon as the box is
            // clicked, before OK is pressed.
            ControlBindings.AddBinding(_dataSource.CheckEdit, x => x.EditValue, viewModel, x => x.IsDataSourceSelected, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_database.CheckEdit, x => x.EditValue, viewModel, x => x.IsDatabaseSelected, DataSourceUpdateMode.OnPropertyChanged);
            // One-way: the box follows HasDataSource and never writes back; without a data source
            // it cannot be checked.
            ControlBindings.AddOneWayBinding(_dataSource, x => x.Enabled, viewModel, x => x.HasDataSource);
            ControlBindings.AddOneWayBinding(_database, x => x.Enabled, viewModel, x => x.HasDatabase);
            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CancelCommand);
        }

        /// <summary>
        /// The as cast yields null when the bound model is not a dialog model.
        /// </summary>
        IDialogViewModel IDialogView.DialogViewModel => ViewModel as IDialogViewModel;

        IButtonControl IDialogView.AcceptButton => _footer.OkButton;

        IButtonControl IDialogView.CancelButton => _footer.CancelButton;
    }
}
