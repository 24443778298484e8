/*
 * Keeps a DevExpress column view and a view model in step in both directions. Changes on the model
 * side arrive through PropertyChanged and SelectedItemsChanged and go into UpdateGridView, which
 * selects rows and moves the focus. The view's FocusedRowChanged and SelectionChanged events send
 * the focused row and the selected rows back into the model. One _updating flag is shared by every
 * path, so a write made in one direction is not echoed back in the other. The DataSource setter
 * moves the event subscriptions from the old model to the new one and then refreshes the grid at
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Controls.Grids.Helpers
{
    /// <summary>
    /// Keeps a grid view and a view model in step: the focused row follows <see cref="ICurrent.Current"/> (announced by
    /// PropertyChanged) and back, the selected rows follow <see cref="ISelectItems"/> and back.
    /// </summary>
    public class GridViewHandler
    {
        private readonly ColumnView _view;
        private object _dataSource;
        /// <summary>
        /// Re-entrancy guard: true while this handler is itself writing to the grid or the model,
        /// so the events raised by those writes are ignored.
        /// </summary>
        private bool _updating;

        public GridViewHandler(ColumnView view)
        {
            _view = view;
            _view.FocusedRowChanged += (s, e) => PushCurrent();
            _view.SelectionChanged += (s, e) => PushSelection();
        }

        /// <summary>
        /// The view model (ICurrent and/or ISelectItems); null detaches.
        /// </summary>
        public object DataSource
        {
            get => _dataSource;
            set
            {
                // Detaching from the old model first means a replaced model can no longer drive
                // this grid.
                if (_dataSource is INotifyPropertyChanged oldNotifier)
                    oldNotifier.PropertyChanged -= OnPropertyChanged;
                if (_dataSource is ISelectItems oldSelect)
                    oldSelect.SelectedItemsChanged -= OnSelectedItemsChanged;

                _dataSource = value;

                if (_dataSource is INotifyPropertyChanged notifier)
                    notifier.PropertyChanged += OnPropertyChanged;
                if (_dataSource is ISelectItems select)
                    select.SelectedItemsChanged += OnSelectedItemsChanged;

                // Refreshes right away so the grid shows the new model's state; with null,
                // UpdateGridView returns without touching the grid.
                UpdateGridView();
            }
        }

        /// <summary>
        /// Shows the view model's current and selected items in the grid.
        /// </summary>
        public void UpdateGridView()
        {
            if (_dataSource == null || _updating)
                return;

            _updating = true;
            try
            {
                if (_dataSource is ISelectItems select)
                {
                    // A null selection counts as empty, so every selected row is unselected. Rows
                    // are matched to items with Equals through List.Contains.
                    var selected = select.GetSelectedItems()?.Cast<object>().ToList() ?? new List<object>();
                    // Only handles from 0 to DataRowCount - 1 are visited; rows with handles below
                    // zero are never selected or unselected here.
                    for (var handle = 0; handle < _view.DataRowCount; handle++)
                    {
                        var isSelected = selected.Contains(_view.GetRow(handle));
                        // Rows already in the wanted state are left alone, so only real
                        // differences produce selection changes.
                        if (isSelected != _view.IsRowSelected(handle))
                        {
                            if (isSelected)
                                _view.SelectRow(handle);
                            else
                                _view.UnselectRow(handle);
                        }
                    }
                }

                if (_dataSource is ICurrent current)
                {
                    var handle = FindHandle(current.Current);
                    // A current item that is null or not in the grid gives -1 and leaves the focus
                    // where it is.
                    if (handle >= 0 && handle != _view.FocusedRowHandle)
                        _view.FocusedRowHandle = handle;
                }
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Scans the data rows in order with Equals and returns the first matching handle, or -1
        /// for null or no match; with rows A, B, C and row B it returns 1.
        /// </summary>
        private int FindHandle(object row)
        {
            if (row == null)
                return -1;

            for (var handle = 0; handle < _view.DataRowCount; handle++)
            {
                if (Equals(_view.GetRow(handle), row))
                    return handle;
            }

            return -1;
        }

        private void PushCurrent()
        {
            if (_updating || !(_dataSource is ICurrent current))
                return;

            _updating = true;
            try
            {
                // Setting Current raises the model's PropertyChanged, which reaches UpdateGridView
                // and returns at once because _updating is true.
                current.Current = _view.GetFocusedRow();
            }
            finally
            {
                _updating = false;
            }
        }

        private void PushSelection()
        {
            if (_updating || !(_dataSource is ISelectItems select))
                return;

            _updating = true;
            try
            {
                // IsDataRow drops non-data handles so only records reach the model; the list keeps
                // the order GetSelectedRows returns.
                IList rows = _view.GetSelectedRows().Where(_view.IsDataRow).Select(_view.GetRow).ToList();
                select.SetSelectedItems(rows);
            }
            finally
            {
                _updating = false;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty property name means every property changed, so it also triggers a
            // refresh.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(ICurrent.Current))
                UpdateGridView();
        }

        /// <summary>
        /// A selection the model sets moves the focus, and so the current row, to its first row when the current row is
        /// not among it, as a click on that row does.
        /// </summary>
        private void OnSelectedItemsChanged(object sender, EventArgs e)
        {
            // The _updating check means a selection pushed from the grid by PushSelection never
            // moves Current; only selections the model sets do. Example: the model selects C and D
            // while Current is B, so Current becomes C.
            if (!_updating && _dataSource is ICurrent current && ((ISelectItems)_dataSource).GetSelectedItems() is IList items
                && items.Count > 0 && !items.Contains(current.Current))
                current.Current = items[0];
            // Also runs while _updating is true, but UpdateGridView then returns immediately.
            UpdateGridView();
        }
    }
}
