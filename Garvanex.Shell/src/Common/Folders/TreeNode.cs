/*
 * Links flat id/parent pairs into an in-memory tree and walks it. BuildTree must run first,
 * because it fills the Children lists that GetAllDescendants follows.
 */
namespace Garvanex.Shell.Views.Common.Folders;

  using System.Collections.Generic;
  using System.Linq;
  using CentralServer;

  public class TreeNode
  {
    public TreeNode(int id, int? parentId)
    {
      Id = id;
      ParentId = parentId;
      Children = new List<TreeNode>();
    }

    public int Id { get; set; }
    public int? ParentId { get; set; }
    public List<TreeNode> Children { get; set; }
  }

  public class TreeBuilder
  {
    public List<TreeNode> BuildTree(List<TreeNode> nodes)
    {
      // Duplicate ids throw here. BuildTree adds to existing Children lists, so calling it twice
      // on the same nodes lists each child twice.
      var nodeDictionary = nodes.ToDictionary(n => n.Id);
      var roots = new List<TreeNode>();

      foreach (var node in nodes)
      {
        if (node.ParentId == null)
        {
          // self folder/root only doesn't have a parentId :)
          roots.Add(node);
        }
        else
        {
          // A node whose parent id is missing from the list is neither a root nor a child, so no
          // walk from a root reaches it.
          if (nodeDictionary.TryGetValue(node.ParentId.Value, out var parentNode))
          {
            parentNode.Children.Add(node);
          }
        }
      }

      return roots;
    }

    public List<TreeNode> GetAllDescendants(TreeNode node)
    {
      var descendants = new List<TreeNode>();
      GetDescendantsRecursive(node, descendants);
      return descendants;
    }

    /// <summary>
    /// Walks depth-first: each child is added before its own subtree. Parent links must not form a
    /// cycle, because the walk keeps no visited set.
    /// </summary>
    private void GetDescendantsRecursive(TreeNode node, List<TreeNode> descendants)
    {
      foreach (var child in node.Children)
      {
        descendants.Add(child);
        GetDescendantsRecursive(child, descendants);
      }
    }
  }
