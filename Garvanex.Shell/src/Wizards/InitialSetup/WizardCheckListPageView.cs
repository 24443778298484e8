using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.InitialSetup
{
    /// <summary>
    /// One entry of a check list page: what it stands for, its text and whether it is checked.
    /// </summary>
    public class WizardCheckItem : ViewModel
    {
        private bool _isChecked;

        public WizardCheckItem(object key, string title)
        {
            Key = key;
            Title = title;
        }

        public object Key { get; }

        public string Title { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetField2(ref _isChecked, value);
        }
    }

    /// <summary>
    /// A page of the initial-setup wizard that checks entries for one object, named by <see cref="Caption"/>.
    /// </summary>
    public interface IWizardCheckListPageViewModel : INotifyPropertyChanged
    {
        string Caption { get; }

        BindingList<WizardCheckItem> Items { get; }
    }

    /// <summary>
    /// Page view of an <see cref="IWizardCheckListPageViewModel"/>: the caption above the entries, each with its
    /// check box.
    /// </summary>
    public class WizardCheckListPageView : GarvanexXtraView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexLabel _caption;

        public WizardCheckListPageView()
        {
            _caption = new GarvanexLabel { Dock = DockStyle.Top, AutoSize = true, Name = "_caption" };
            _grid = new GarvanexGridControl { Dock = DockStyle.Fill, Name = "_grid" };
            var gridView = new GarvanexGridView { GridControl = _grid };
            _grid.MainView = gridView;
            gridView.DefaultUi();
            gridView.OptionsBehavior.Editable = true;
            new GridViewBinder(gridView)
                .AddColumn(c => c.NewColumn(Resources.WizardCheckListPageView_CheckedColumn, 40, (WizardCheckItem x) => x.IsChecked))
                .AddColumn(c => c.NewColumn(Resources.WizardCheckListPageView_TitleColumn, 300, (WizardCheckItem x) => x.Title));
            Controls.Add(_grid);
            Controls.Add(_caption);
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();
            var model = (IWizardCheckListPageViewModel)ViewModel;
            _grid.DataSource = model.Items;
            ControlBindings.AddOneWayBinding(_caption, x => x.Text, model, x => x.Caption);
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
            _grid.DataSource = null;
            base.UnbindViewModel();
        }
    }
}
