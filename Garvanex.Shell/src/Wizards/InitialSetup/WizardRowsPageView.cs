using System;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Wizards.Utils;
using Garvanex.Views;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.InitialSetup
{
    /// <summary>
    /// A page of the initial-setup wizard listing the objects it adds: their rows, and the commands that add a
    /// row and remove the chosen one.
    /// </summary>
    public interface IWizardRowsPageViewModel
    {
        IBaseGridViewModel Table { get; }

        ICommand CreateCommand { get; }

        ICommand DeleteCommand { get; }
    }

    /// <summary>
    /// An <see cref="IWizardRowsPageViewModel"/> over the rows of <see cref="Rows"/>: Add makes a row for a new object
    /// in the session's default folder and chooses it, Delete takes the chosen row out, and the page saves only when
    /// it is valid.
    /// </summary>
    public abstract class WizardRowsPageViewModel<TItem, TObject> : PageViewModel, IWizardRowsPageViewModel
        where TItem : IValidatableGridItem
        where TObject : Resource, new()
    {
        protected WizardRowsPageViewModel(WizardTableViewModel<TItem> rows, Func<TObject, TItem> newRow)
        {
            Rows = rows;
            CreateCommand = new HardCommand(() =>
            {
                var item = newRow(new TObject
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    FolderId = Globals.CurrentSession.DefaultFolderId,
                });
                rows.Items.Add(item);
                rows.Current = item;
            });
            rows.Deleted += (s, e) =>
            {
                foreach (TItem item in e.Items)
                {
                    rows.Items.Remove(item);
                }
            };
            rows.Items.ListChanged += (s, e) => Update();
        }

        protected WizardTableViewModel<TItem> Rows { get; }

        public IBaseGridViewModel Table => Rows;

        public ICommand CreateCommand { get; }

        public ICommand DeleteCommand => Rows.DeleteCommand;

        public override bool RequestSave()
        {
            return Validate();
        }
    }

    /// <summary>
    /// Page view of an <see cref="IWizardRowsPageViewModel"/>: Add and Delete above an editable grid of the rows;
    /// derived views add the columns.
    /// </summary>
    public abstract class WizardRowsPageView : GarvanexXtraView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GridViewHandler _gridViewHandler;
        private readonly GarvanexSimpleButton _create;
        private readonly GarvanexSimpleButton _delete;

        protected WizardRowsPageView()
        {
            _grid = new GarvanexGridControl { Dock = DockStyle.Fill, Name = "_grid" };
            GridView = new GarvanexGridView { GridControl = _grid };
            _grid.MainView = GridView;
            GridView.DefaultUi().SingleSelect();
            GridView.OptionsBehavior.Editable = true;
            GridViewBinder = new GridViewBinder(GridView);
            _gridViewHandler = new GridViewHandler(GridView);

            _create = new GarvanexSimpleButton { Name = "_create", Text = Resources.WizardRowsPageView_Create_Text, AutoSize = true };
            _delete = new GarvanexSimpleButton { Name = "_delete", Text = Resources.WizardRowsPageView_Delete_Text, AutoSize = true };
            var commands = new GarvanexFlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Name = "_commands" };
            commands.Controls.Add(_create);
            commands.Controls.Add(_delete);
            Controls.Add(_grid);
            Controls.Add(commands);
        }

        protected GarvanexGridView GridView { get; }

        protected GridViewBinder GridViewBinder { get; }

        protected override void BindViewModel()
        {
            base.BindViewModel();
            var model = (IWizardRowsPageViewModel)ViewModel;
            _grid.DataSource = model.Table.ItemsSource;
            _gridViewHandler.DataSource = model.Table;
            ControlBindings.AddCommandBinding(_create, model.CreateCommand);
            ControlBindings.AddCommandBinding(_delete, model.DeleteCommand);
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
            _gridViewHandler.DataSource = null;
            _grid.DataSource = null;
            base.UnbindViewModel();
        }
    }
}
