/*
 * Declares InheritedFolders as an empty subclass of RelatedObjects<int> with only a parameterless
 * constructor.
 */
namespace Garvanex.Shell.Views.Common.Folders.AssignedFolders
{
  public class InheritedFolders : RelatedObjects<int>
  {
    public InheritedFolders() { }
  }
}
