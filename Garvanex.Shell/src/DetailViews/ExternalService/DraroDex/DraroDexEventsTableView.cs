/*
 * Builds the events grid with a hidden Id column, a required Name column and an alarm type column
 * shown by enum display name. When a view model is bound, it wires the grid, the Delete button and
 * the New drop-down to that view model. Unbinding detaches the grid and clears the bindings.
 */
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Views.TableViews;
using System;
using DraroDex.Serialization;
using System.Collections.Generic;
using DevExpress.Utils;

namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex
{
    public partial class DraroDexEventsTableView : Garvanex.Controls.Controls.GarvanexXtraView
    {
        public DraroDexEventsTableView()
        {
            InitializeComponent();

            _gridView.DefaultUi();

            // The _dummy filler column comes first, and the Id column is added but hidden.
            _gridView.GridViewBinder
                .SetDefaultRowVisibility()
                .AddColumn(c => c.NewFillerColumn(colName: "_dummy"))
                .AddColumn(c => c.NewTextColumn<DraroDexEventTableItem, string>(colName: "Id", width: 200, bindingExp: x => x.Id)
					.FormatAsText()
                    .Do(x => x.GridColumn.Visible = false))
                .AddColumn(c => c.NewColumn<DraroDexEventTableItem, string>(GridColumnType.Required, width: 200, caption: Properties.Resources.TitleColumn_Caption, bindingExp: x => x.Name)
					.FormatAsText())
                .AddColumn(c => c.NewColumn<DraroDexEventTableItem, AlarmType>(GridColumnType.Required, caption: "Alarm type", width: 100, bindingExp: x => x.AlarmType)
                    .AlignText(HorzAlignment.Near)
                    .FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                ;

            
            // The grid itself is read-only and allows multi-select, so edits go through the view
            // model's commands and the editor.
            _gridView.MultiSelect().Readonly().AutoSelectFocused().CapitalizeColumnCaptions().ColumnAutoWidth();
            _gridView.RowStyle += _gridView_RowStyle;

            ViewModelBinding += DraroDexEventsTableView_ViewModelBinding;
            ViewModelUnbinding += DraroDexEventsTableView_ViewModelUnbinding;
        }

        private void _gridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            _gridView.GetRow(e.RowHandle);
        }

        /// <summary>
        /// Runs when a view model is attached: the grid handler gets the view model itself and the
        /// grid gets its Items list.
        /// </summary>
        private void DraroDexEventsTableView_ViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (DraroDexEventsTableViewModel)ViewModel;

            _gridView.GridViewHandler.DataSource = viewModel;

            ControlBindings.AddCommandBinding(_delete, viewModel.DeleteCommand, BindingOptions.OneTimeUpdate | BindingOptions.UpdateTarget);

            // The New drop-down holds a single action bound to CreateCommand.
            var actions = new List<UserAction>
            {
                new UserAction(viewModel.CreateCommand) {Text = "New", BindingOption = BindingOptions.CreateNew | BindingOptions.UpdateTarget}
            };
            var handler = new UserActionGroupHandler(ControlBindings, _new, actions) { DefaultText = "New" };
            ControlBindings.Register(handler);

            _grid.DataSource = viewModel.Items;
        }

        /// <summary>
        /// Clearing both data sources and all bindings detaches the view from the old view model
        /// before another can be bound.
        /// </summary>
        private void DraroDexEventsTableView_ViewModelUnbinding(object sender, EventArgs e)
        {
            _gridView.GridViewHandler.DataSource = null;
            _grid.DataSource = null;
            ControlBindings.Clear();
        }
    }
}
