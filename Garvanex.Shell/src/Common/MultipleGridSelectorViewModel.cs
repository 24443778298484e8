using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.Common.Folders;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Grid selector for several items of a list. OK needs at least one selected row; the chosen rows are read
    /// with <see cref="GetSelectedItems" />. With a folder filter, only resources filed in the selected folders
    /// are listed.
    /// </summary>
    public class MultipleGridSelectorViewModel<T> : GridSelectorViewModelBase<T>, ISelectItems<T>
    {
        private readonly Func<IEnumerable<T>> _getItems;
        private List<T> _selectedItems = new List<T>();

        public MultipleGridSelectorViewModel(Func<IEnumerable<T>> getItems)
        {
            _getItems = getItems;
            IsMultiSelect = true;
            LoadItems();
        }

        public event EventHandler SelectedItemsChanged;

        public FolderFilterViewModel FolderFilterViewModel { get; private set; }

        public IList<T> GetSelectedItems()
        {
            return _selectedItems;
        }

        public void SetSelectedItems(IList<T> items)
        {
            _selectedItems = items?.Where(x => x != null).ToList() ?? new List<T>();
            SelectedItemsChanged?.Invoke(this, EventArgs.Empty);
            NotifyCommands();
        }

        IList ISelectItems.GetSelectedItems()
        {
            return _selectedItems;
        }

        void ISelectItems.SetSelectedItems(IList items)
        {
            SetSelectedItems(items?.OfType<T>().ToList());
        }

        protected void CreateFolderFilterViewModel()
        {
            FolderFilterViewModel = new FolderFilterViewModel();
            FolderFilterViewModel.FolderItemsTable.Initialize();
            FolderFilterViewModel.FolderItemsTable.SelectedItemsChanged += (sender, e) => LoadItems();
        }

        protected override bool CanExecuteOkCommand()
        {
            return _selectedItems.Count != 0;
        }

        private void LoadItems()
        {
            // A null folder list means no folder filter or "all folders".
            var folders = FolderFilterViewModel?.FolderItemsTable.GetSelectedFolders();
            Items.Clear();
            foreach (var item in _getItems() ?? Enumerable.Empty<T>())
            {
                if (folders == null || !(item is IResource resource) || folders.Contains(resource.FolderId))
                    Items.Add(item);
            }
            SetSelectedItems(_selectedItems.Where(Items.Contains).ToList());
        }
    }
}
