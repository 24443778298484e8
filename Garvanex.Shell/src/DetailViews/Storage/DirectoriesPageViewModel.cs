using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// Directories page of the storage dialog: the table of the server's recording directories and
    /// the editor of the selected (or new) one. Save hands the rows, in table order, back to the
    /// dialog's directory list.
    /// </summary>
    [View(typeof(DirectoriesPageView))]
    public class DirectoriesPageViewModel : PageViewModel
    {
        public DirectoriesPageViewModel(StorageViewModel parent)
        {
            Parent = parent;
            TableViewModel = new DirectoriesTableViewModel(this);
            EditorViewModel = new DirectoryEditorViewModel(this);
            RegisterSubModel(() => TableViewModel);

            TableViewModel.CurrentChanged += (s, e) => EditorViewModel.TableItem = TableViewModel.Current;
            EditorViewModel.Cancelled += (s, e) => EditorViewModel.TableItem = TableViewModel.Current;
            EditorViewModel.Saved += EditorViewModel_Saved;
        }

        public StorageViewModel Parent { get; }

        public DirectoriesTableViewModel TableViewModel { get; }

        public DirectoryEditorViewModel EditorViewModel { get; }

        /// <summary>
        /// Folder a new shared directory is proposed under.
        /// </summary>
        public string DefaultPath => "Recordings";

        public override void Load()
        {
            TableViewModel.Load(Parent.Connection, Parent.Server, Parent.Directories);
            EditorViewModel.TableItem = TableViewModel.Current;
            ResetChanges();
            Update();
        }

        public override void Save()
        {
            var rows = TableViewModel.Items.Where(x => x.Directory != null).ToList();
            Parent.Directories.Clear();
            for (var i = 0; i < rows.Count; i++)
            {
                rows[i].Directory.PriorityIndex = i + 1;
                Parent.Directories.Add(rows[i].DirectoryData);
            }
        }

        private void EditorViewModel_Saved(object sender, DirectoryEditorViewModel.EditItemEventArgs e)
        {
            if (e.Item.IsNew)
            {
                e.Item.IsNew = false;
                TableViewModel.Items.Add(e.Item);
            }
            else
            {
                TableViewModel.Items.ResetItem(TableViewModel.Items.IndexOf(e.Item));
            }

            TableViewModel.Current = e.Item;
            TableViewModel.SetSelectedItems(new[] { e.Item });
            Update();
        }
    }
}
