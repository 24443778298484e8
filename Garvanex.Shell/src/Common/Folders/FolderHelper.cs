/*
 * Builds folder hierarchies and shows folder picker dialogs over the session's cached folders.
 * GetDescendants links flat Folder records into TreeNode trees and collects every folder below a
 * given one. GetFolderId finds the folder of a resource, or of a non-resource object's parent
 * resource. The selection methods wrap the folders in FolderTreeGridItem rows inside a
 * FolderItemsTable, show them in a modal SelectorBaseView, and read the table's current or
 * selected rows only when the dialog view model reports a positive result.
 */
namespace Garvanex.Shell.Views.Common.Folders
{
  using System.Collections.Generic;
  using System.Linq;
  using CentralServer;
  using Garvanex.Data;
  using Garvanex.Infrastructure.Bindings;
  using Garvanex.Infrastructure.Utililities;
  using Garvanex.Shell.Helpers;
  using Garvanex.Views;
  using Garvanex.Views.Grids;
  using Garvanex.Controls.UserControls;

  internal static class FolderHelper
  {
    public static ISet<int> GetDescendants(int folderId, IList<Folder> folders)
    {
      var descendants = new HashSet<int>();
      // Only the folder with Id 0 becomes a root here. Any other folder keeps its FolderId as
      // parent, even 0, so it hangs under folder 0 when that folder is in the list. Example:
      // folders 0, 5 (parent 0) and 7 (parent 5) give {5, 7} for folderId 0 and {7} for folderId
      // 5.
      var nodes = folders.Select(x => new TreeNode(x.Id, x.Id == 0 ? null: x.FolderId)).ToList();
      var treeBuilder = new TreeBuilder();
      treeBuilder.BuildTree(nodes);

      // The result never contains folderId itself, and it is empty when folderId is not in the
      // list. Duplicate Ids make ToDictionary throw.
      if (nodes.ToDictionary(x => x.Id).TryGetValue(folderId, out var node))
      {
        foreach (TreeNode treeNode in treeBuilder.GetAllDescendants(node))
        {
          descendants.Add(treeNode.Id);
        }
      }

      return descendants;
    }

    public static int GetFolderId(ICSObject csObject)
    {
      if (csObject is IResource resource)
      {
        return resource.FolderId;
      }

      // A null csObject and an object without a parent resource both give 0, which the caller
      // receives as the folder id.
      var parentId = csObject?.GetParentResourceId() ?? 0;

      if (parentId == 0)
      {
        return 0;
      }

      // The parent resource is only read from the session cache, so a resource that is not cached
      // also gives 0.
      resource = Globals.CurrentSession.DataReader.GetCachedItem<Resource>(parentId, csObject.DatabaseType);

      return resource?.FolderId ?? 0;
    }

    public static bool SelectSystemFolder(ref int id)
    {
      var folders = Globals.CurrentSession.DataReader.Cache.GetReadOnlyEntityMap<Folder>().Values.ToList();
      // Every folder except the system folder is marked unselectable, so the system folder is the
      // only valid pick.
      return SelectFolder(ref id, folders, new HashSet<int>(folders.Select(x => x.Id).Except([BuiltInResources.SystemFolderId])));
    }

    public static bool SelectFolder(ref int id, ISet<int> unselectable = null)
    {
      var folders = Globals.CurrentSession.DataReader.Cache.GetReadOnlyEntityMap<Folder>().Values.ToList();
      return SelectFolder(ref id, folders, unselectable);
    }

    public static bool SelectFolder(
      ref int id,
      IEnumerable<Folder> folders,
      ISet<int> unselectable = null)
    {
      var items = new FolderItemsTable();

      foreach (var folder in folders)
      {
        // When unselectable is null, every folder can be chosen.
        var item = new FolderTreeGridItem(folder, unselectable == null || !unselectable.Contains(folder.Id));
        items.Items.Add(item);
      }

      var dialogViewModel = new SelectorBaseViewDialogViewModel(items)
                            {
                              Caption = Garvanex.Data.Properties.Resources.Plurals_Folders,
                              IconBitmap = ImageHelper.GetImage16(ImageType.Folder)
                            };

      var view = new SelectorBaseView
                 {
                   Control = new FolderTreeListView { Dock = System.Windows.Forms.DockStyle.Fill, ViewModel = items },
                   ViewModel = dialogViewModel,
                   Caption = Garvanex.Data.Properties.Resources.Plurals_Folders
                 };

      // The wrapper is disposed when the method exits, after the modal dialog has closed, on both
      // return paths.
      using var viewWrapper =
        new ViewWrapper
        {
          View = view,
          ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Dialog,
          Caption = Garvanex.Data.Properties.Resources.Plurals_Folders
        };

      // A ref parameter cannot be captured by a lambda, so the id is copied before it preselects
      // the matching row.
      var selectedId = id;
      items.Current = items.Items.FirstOrDefault(x => x.Id == selectedId);
      DialogUtils.ShowDialogView(viewWrapper, null);

      if (!dialogViewModel.Result)
      {
        return false;
      }

      // On cancel, id is left unchanged. On accept with no current row, the incoming id is kept.
      id = items.Current?.Id ?? id;
      return true;
    }

    public static bool SelectMultipleFolders(IEnumerable<Folder> folders, out int[] selected)
    {
      var items = new FolderItemsTable();

      foreach (var folder in folders)
      {
        var item = new FolderTreeGridItem(folder, true);
        items.Items.Add(item);
      }

      var dialogViewModel = new MultipleSelectorBaseViewDialogViewModel(items)
                            {
                              Caption = Garvanex.Data.Properties.Resources.Plurals_Folders,
                              IconBitmap = ImageHelper.GetImage16(ImageType.Folder)
                            };

      var view = new SelectorBaseView
                 {
                   Control =
                     new FolderTreeListView { Dock = System.Windows.Forms.DockStyle.Fill, ViewModel = items, MultiSelect = true },
                   ViewModel = dialogViewModel,
                   Caption = Garvanex.Data.Properties.Resources.Plurals_Folders
                 };

      using var viewWrapper =
        new ViewWrapper
        {
          View = view,
          ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Dialog,
          Caption = Garvanex.Data.Properties.Resources.Plurals_Folders
        };

      // selected stays null when the dialog is cancelled.
      selected = null;
      DialogUtils.ShowDialogView(viewWrapper, null);

      if (!dialogViewModel.Result)
      {
        return false;
      }

      selected = items.GetSelectedItems().Select(x => x.Id).ToArray();
      return true;
    }
  }
}
