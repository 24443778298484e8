/*
 * Pairs a page view model that carries the upgrade type with a view that hosts the task table. The
 * table view model is created once, in the constructor, and shares the parent. Binding gives the
 * table the upgrade type and then its view model; unbinding detaches that view model from the
 * table.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.SystemUpgrade
{
    /// <summary>
    /// The upgrade or the hotfix tasks of the servers.
    /// </summary>
    [View(typeof(UpgradeTasksPageView))]
    public class UpgradeTasksPageViewModel : PageViewModel
    {
        public UpgradeTasksPageViewModel(SystemUpgradeViewModel parent, UpgradeType upgradeType)
        {
            Parent = parent;
            UpgradeType = upgradeType;
            TableViewModel = new UpgradeTasksTableViewModel(parent);
        }

        public SystemUpgradeViewModel Parent { get; }

        public UpgradeType UpgradeType { get; }

        public UpgradeTasksTableViewModel TableViewModel { get; }
    }

    public class UpgradeTasksPageView : GarvanexXtraView
    {
        private readonly UpgradeTasksTableView _table = new UpgradeTasksTableView { Dock = DockStyle.Fill };

        public UpgradeTasksPageView()
        {
            Controls.Add(_table);
            ViewModelType = typeof(UpgradeTasksPageViewModel);
            ViewModelBinding += OnViewModelBinding;
            // Setting null on unbind means the table no longer points at this page's table view
            // model.
            ViewModelUnbinding += (s, e) => _table.ViewModel = null;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (UpgradeTasksPageViewModel)ViewModel;
            // The type is set before the view model, so it is already in place when the table
            // receives its view model.
            _table.UpgradeType = viewModel.UpgradeType;
            _table.ViewModel = viewModel.TableViewModel;
        }
    }
}
