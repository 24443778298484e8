/*
 * Defines a grid view model over FolderTreeGridItem rows that passes a null BindingList to its
 * base.
 */
namespace Garvanex.Shell.Views.Common.Folders;

  using System.ComponentModel;
  using Garvanex.Views.Grids;

  public class FolderItemsTable : BaseGridViewModel<FolderTreeGridItem>
  {
    public FolderItemsTable()
      : base(default(BindingList<FolderTreeGridItem>))
    {
    }
  }
