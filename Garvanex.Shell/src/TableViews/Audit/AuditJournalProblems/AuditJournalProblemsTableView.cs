/*
 * Shows audit journal records in a read-only grid with columns for id, time, server, event, result
 * and details. Double-clicking a row runs the table view-model's action tagged "View". The
 * constructor hooks the binding and unbinding events. Binding subscribes to the view-model's
 * DataRefreshed event and unbinding removes that subscription, so refresh handling runs only while
 * a view-model is attached. On each refresh the time column's sort direction is matched to the
 * order the audit filter requested, and _orderAsc caches the last direction applied.
 */
using System.Linq;
using CentralServer;
using Garvanex.Controls.Grids;
using Garvanex.Controls.Grids.Helpers;
using static Garvanex.Controls.UiGlobals;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace Garvanex.Shell.Views.TableViews.Audit.AuditJournalProblems
{
    public class AuditJournalProblemsTableView : TableView<AuditJournalTableItem, AuditJournalProblemsTableViewModel>
    {
        /// <summary>
        /// Starts false. So if the first refresh uses TimeAsc order, sorting is reset to ascending;
        /// if it uses descending order, the grid's sorting is left untouched because false already
        /// matches.
        /// </summary>
        private bool _orderAsc;

        public AuditJournalProblemsTableView()
        {

            // The id column is shown only as the ShowIds setting allows. The first four columns
            // cannot be moved, so users cannot reorder them. The time, server, event and result
            // columns export their display text, so exports get the formatted time. The string
            // columns sort with the shared default string comparer.
            GridViewBinder.AddColumn(c =>
                    c.NewTextColumn<AuditJournalTableItem, long>(Resources.AuditJournalTableView_IdColumn_Caption, 75, x => x.Id)
                        .FormatWith(Globals.Formatters.IdFormatter)
                        .SetAllowed(Settings.Default.ShowIds).Do(x => x.GridColumn.OptionsColumn.AllowMove = false))
                .AddColumn(c => c.NewTextColumn<AuditJournalTableItem, System.DateTime>(Resources.AuditJournalTableView_TimeColumn_Caption, 200, x => x.DateTime)
                    .FormatWith(Globals.Formatters.GeneralDateTimeFormatter)
                    .Do(x => x.GridColumn.ColumnEdit.ExportMode = ExportMode.DisplayText)
                    .Do(x => x.GridColumn.OptionsColumn.AllowMove = false))
                .AddColumn(c => c.NewTextColumn<AuditJournalTableItem, string>(Resources.AuditJournalTableView_ServerIdColumn_Caption, 100, x => x.Server)
                    .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.Default)
                    .Do(x => x.GridColumn.ColumnEdit.ExportMode = ExportMode.DisplayText)
                    .Do(x => x.GridColumn.OptionsColumn.AllowMove = false))
                .AddColumn(c => c.NewTextColumn<AuditJournalTableItem, string>(Resources.AuditJournalTableView_EventColumn_Caption, 200, x => x.Event)
                    .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.Default)
                    .Do(x => x.GridColumn.ColumnEdit.ExportMode = ExportMode.DisplayText)
                    .Do(x => x.GridColumn.OptionsColumn.AllowMove = false))
                .AddColumn(c => c.NewTextColumn<AuditJournalTableItem, string>(Resources.AuditJournalServersTableView_AuditJournalServersTableView_Information, 100, x => x.Result)
                    .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.Default)
                    .Do(x => x.GridColumn.ColumnEdit.ExportMode = ExportMode.DisplayText))
                .AddColumn(c => c.NewTextColumn<AuditJournalTableItem, string>(Resources.AuditJournalTableView_AuditJournalTableView_AddInfo, 200, x => x.Details));

            _gridView.Readonly().CapitalizeColumnCaptions();
            _gridView.RowDoubleClicked += _gridView_RowDoubleClicked;

            ViewModelBinding += AuditJournalServersTableView_ViewModelBinding;
            ViewModelUnbinding += AuditJournalServersTableView_ViewModelUnbinding;
        }

        /// <summary>
        /// Returns null, so this view supplies no column for quick search.
        /// </summary>
        protected override GridColumn GetQuickSearchColumn()
        {
            return null;
        }

        private void _gridView_RowDoubleClicked(object sender, RowDoubleClickedEventArgs e)
        {
            // Guards against double-clicks before a view-model is bound, when TableViewModel has
            // no actions to search.
            if (IsBound)
            {
                // Finds the first action whose tag equals "View". If there is none, the
                // double-click does nothing.
                var action = TableViewModel.Actions.FirstOrDefault(x => Equals(x.Tag, "View"));

                action?.Execute(null);
            }
        }

        private void AuditJournalServersTableView_ViewModelBinding(object sender, System.EventArgs e)
        {
            TableViewModel.DataRefreshed += TableViewModel_DataRefreshed;
        }

        private void AuditJournalServersTableView_ViewModelUnbinding(object sender, System.EventArgs e)
        {
            // Drops this view's control bindings before the refresh handler is detached.
            ControlBindings.Clear();
            TableViewModel.DataRefreshed -= TableViewModel_DataRefreshed;
        }

        private void TableViewModel_DataRefreshed(object sender, System.EventArgs e)
        {
            var viewModel = (AuditJournalProblemsTableViewModel)ViewModel;
            // Acts only when the filter's order differs from the cached one. Example: _orderAsc is
            // false and the filter now says TimeAsc, so _orderAsc becomes true, all sorting is
            // cleared and the time column sorts ascending. Any other column sort the user had set
            // is dropped too.
            if (_orderAsc != (viewModel.AuditJournalFilter.OrderBy == AuditData.AuditRecordsOrder.TimeAsc))
            {
                _orderAsc = viewModel.AuditJournalFilter.OrderBy == AuditData.AuditRecordsOrder.TimeAsc;
                // The clear and re-sort are batched into a single data update. The finally block
                // ensures the grid always leaves update mode, even if looking up the column
                // throws.
                _gridView.BeginDataUpdate();
                try
                {
                    _gridView.ClearSorting();
                    GridViewBinder.GetColumn<AuditJournalTableItem, System.DateTime>(x => x.DateTime).SortOrder =
                        _orderAsc ? ColumnSortOrder.Ascending : ColumnSortOrder.Descending;
                }
                finally
                {
                    _gridView.EndDataUpdate();
                }
            }
        }
    }
}
