/*
 * Builds the import review dialog in code: a message label above a grid whose check-box column and
 * five read-only text columns bind by property name to MigrationItemViewModel rows. BindViewModel
 * points the grid at the MigrationViewModel's Items, shows its Messages and subscribes to its
 * PropertyChanged. UnbindViewModel undoes both, so the label tracks message changes only while
 * bound. The OK button does not close the dialog itself; its click hands over to
 * MigrationDialogViewModel.Apply.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Migration.Properties;
using Garvanex.Views;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// Review of an import: the summary per kind above the list of migrations, each with a box to
    /// leave it out. OK runs the import.
    /// </summary>
    public class MigrationView : DialogControlBase, IDialogView
    {
        private readonly Label _messagesLabel;
        private readonly DataGridView _grid;

        public MigrationView()
        {
            Name = "MigrationView";
            ViewModelType = typeof(MigrationDialogViewModel);

            _messagesLabel = new Label { Name = "_messagesLabel", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
            // AutoGenerateColumns is off so only the columns added below appear, each bound
            // through DataPropertyName.
            _grid = new DataGridView
            {
                Name = "_grid",
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            };
            // The only editable column; fill weights share the width proportionally, so this
            // column gets 10 of the total 110 (10+15+25+10+25+25).
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Selected", DataPropertyName = nameof(MigrationItemViewModel.IsSelected), HeaderText = Resources.MigrationView_Selected, FillWeight = 10 });
            AddTextColumn(nameof(MigrationItemViewModel.Kind), Resources.MigrationView_Kind, 15);
            AddTextColumn(nameof(MigrationItemViewModel.Source), Resources.MigrationView_Source, 25);
            AddTextColumn(nameof(MigrationItemViewModel.Action), Resources.MigrationView_Action, 10);
            AddTextColumn(nameof(MigrationItemViewModel.Target), Resources.MigrationView_Target, 25);
            AddTextColumn(nameof(MigrationItemViewModel.Problem), Resources.MigrationView_Problem, 25);
            // A ticked box is written to the row at once, not when the cell is left.
            _grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (_grid.IsCurrentCellDirty)
                {
                    _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };

            // The Fill grid is added before the Top label because docking lays out controls from
            // the end of the collection: the label takes its strip first and the grid fills the
            // rest. Swapping the two would let the grid cover the label.
            Panel.Controls.Add(_grid);
            Panel.Controls.Add(_messagesLabel);

            // OK runs the import through the view model, which closes the dialog when it succeeds.
            _okButton.DialogResult = DialogResult.None;
            _okButton.Click += OkButton_Click;
        }

        public IButtonControl AcceptButton => _okButton;

        public IButtonControl CancelButton => _cancelButton;

        public IDialogViewModel DialogViewModel => ViewModel as IDialogViewModel;

        /// <summary>
        /// Null when the bound view model is not a MigrationDialogViewModel; the bind and unbind
        /// methods below expect ViewModelType to have produced one.
        /// </summary>
        private MigrationViewModel MigrationViewModel => (ViewModel as MigrationDialogViewModel)?.MigrationViewModel;

        protected override void BindViewModel()
        {
            base.BindViewModel();
            _grid.DataSource = MigrationViewModel.Items;
            _messagesLabel.Text = MigrationViewModel.Messages;
            MigrationViewModel.PropertyChanged += MigrationViewModel_PropertyChanged;
        }

        protected override void UnbindViewModel()
        {
            // Unsubscribing before clearing the grid keeps a view model that outlives this view
            // from calling back into it.
            MigrationViewModel.PropertyChanged -= MigrationViewModel_PropertyChanged;
            _grid.DataSource = null;
            base.UnbindViewModel();
        }

        /// <summary>
        /// Text columns are read-only and bind to the property of the same name, which also names
        /// the column.
        /// </summary>
        private void AddTextColumn(string property, string caption, int weight)
        {
            _grid.Columns.Add(new DataGridViewTextBoxColumn { Name = property, DataPropertyName = property, HeaderText = caption, ReadOnly = true, FillWeight = weight });
        }

        private void MigrationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Messages is mirrored by hand; the grid follows Items through its data source.
            if (e.PropertyName == nameof(Views.MigrationViewModel.Messages))
            {
                _messagesLabel.Text = MigrationViewModel.Messages;
            }
        }

        /// <summary>
        /// When another view model is bound, nothing happens.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            (ViewModel as MigrationDialogViewModel)?.Apply();
        }
    }
}
