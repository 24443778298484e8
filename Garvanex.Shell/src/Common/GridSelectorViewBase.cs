/*
 * Dialog control that lists the view model's items in a single-select, read-only grid. It shows OK
 * and Cancel buttons and optional Edit and Delete buttons, each driven by a view model command.
 * The constructor only sets up the grid, because ViewModel is assigned after construction. Binding
 * therefore waits until Load, which preserves the current and selected items across BindViewModel.
 * Double-clicking a row runs the OK command, key presses are forwarded to the grid, and search
 * text goes to the binder.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls.Grids;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common
{
    public partial class GridSelectorViewBase<T> : DialogControlBase, IDialogView, ISearchable, IInputEventPerformer
    {
        /// <summary>
        /// Subclasses add their own columns through this binder in their constructors, after the
        /// filler column added here.
        /// </summary>
        protected readonly GridViewBinder GridViewBinder;
        protected readonly GridViewHandler GridViewHandler;

        public GridSelectorViewBase()
        {
            InitializeComponent();

            _gridView.DefaultUi();

            _okButton.Text = Resources.GridSelectorViewBase_OkButtonText;
            _cancelButton.Text = Resources.GridSelectorViewBase_CancelButtonText;

            GridViewBinder = new GridViewBinder(_gridView);
            GridViewHandler = new GridViewHandler(_gridView);

            GridViewBinder
                .SetDefaultRowVisibility()
                .AddColumn(c => c.NewFillerColumn(0, "_dummy"));

            _gridView.SingleSelect().Readonly().ColumnAutoWidth(true);

            _gridView.RowDoubleClicked += GridRowDoubleClicked;

            Load += GridSelectorViewBase_Load;
        }

        [UsedImplicitly]
        [Category("Appearance")]
        [DefaultValue("")]
        public string TableCaption
        {
            get { return _caption.Text; }
            set { _caption.Text = value; }
        }

        private void GridSelectorViewBase_Load(object sender, EventArgs e)
        {
            // Multi-select is switched on only when the view model asks for it and the grid does
            // not already allow it.
            if (ViewModel.IsMultiSelect && !_gridView.OptionsSelection.MultiSelect)
            {
                _gridView.MultiSelect();
            }
            // Both stay null when the view model does not implement ISelectItems.
            var selectable = ViewModel as ISelectItems;
            var selectedItems = selectable?.GetSelectedItems();

            // Current is captured before binding and restored afterwards, and only when it was
            // set, so a null Current never overwrites whatever binding selected.
            var current = ViewModel.Current;
            BindViewModel();
            if (current != null)
            {
                ViewModel.Current = current;
            }
            if (selectable!=null)
            {
                // With no prior selection, the current item becomes a one-element selection. If
                // Current is also null, SetSelectedItems receives the original null or empty
                // collection.
                if (selectedItems == null || selectedItems.Count == 0)
                {
                    if (ViewModel.Current != null)
                    {
                        selectedItems = new[] { ViewModel.Current };
                    }
                }
                selectable.SetSelectedItems(selectedItems);
            }

            GridViewHandler.UpdateGridView();
        }

        #region IDialogView Members

        public GridSelectorViewModelBase<T> ViewModel { get; set; }

        object IView.ViewModel
        {
            get { return ViewModel; }
            // The setter ignores its value, so the view model must be assigned through the typed
            // ViewModel property.
            set { }
        }

        IDialogViewModel IDialogView.DialogViewModel
        {
            get { return ViewModel; }
        }

        IButtonControl IDialogView.AcceptButton
        {
            get { return _okButton; }
        }

        IButtonControl IDialogView.CancelButton
        {
            get { return _cancelButton; }
        }

        #endregion

        #region IInputEventPerformer Members

        /// <summary>
        /// The key event is marked handled whatever the grid did with it.
        /// </summary>
        public void PerformOnKeyDown(KeyEventArgs e)
        {
            _grid.PerformKeyDown(e);
            e.Handled = true;
        }

        public bool CanPerformOnKeyDown(KeyEventArgs e)
        {
            return _grid.CanPerformKeyDown(e);
        }

        #endregion

        #region Implementation of ISearchable

        public void Search(string criteria)
        {
            GridViewBinder.SetSearchString(criteria);
        }

        #endregion

        private void GridRowDoubleClicked(object sender, RowDoubleClickedEventArgs e)
        {
            ViewModel.OkCommand.Execute(null);
        }

        private void BindViewModel()
        {
            // A null Delete or Edit command hides its button instead of binding it; OK and Cancel
            // are always bound.
            if (ViewModel.DeleteCommand != null)
            {
                ControlBindings.AddCommandBinding(_delete, ViewModel.DeleteCommand, BindingOptions.AllDependsOnCurrentChange, null);
            }
            else
            {
                _delete.Visible = false;
            }

            if (ViewModel.EditCommand != null)
            {
                ControlBindings.AddCommandBinding(_edit, ViewModel.EditCommand, BindingOptions.AllDependsOnCurrentChange, null);
            }
            else
            {
                _edit.Visible = false;
            }

            ControlBindings.AddCommandBinding(_okButton, ViewModel.OkCommand, BindingOptions.AllDependsOnCurrentChange, null);
            ControlBindings.AddCommandBinding(_cancelButton, ViewModel.CancelCommand, BindingOptions.AllDependsOnCurrentChange, null);

            // The grid shows Items, while the handler gets the whole view model.
            _grid.DataSource = ViewModel.Items;
            
            GridViewHandler.DataSource = ViewModel;
        }
    }
}
