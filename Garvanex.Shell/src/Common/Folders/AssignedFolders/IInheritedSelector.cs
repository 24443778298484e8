/*
 * Per-id selection contract: get or set selection, test inheritance, and list the ids it is
 * inherited from.
 */
using System.Collections.Generic;

namespace Garvanex.Shell.Views.Common.Folders.AssignedFolders
{
    public interface IInheritedSelector
    {
        IEnumerable<int> GetInheritedFrom(int id);
        bool GetIsInherited(int id);
        bool GetIsSelected(int id);
        void SetIsSelected(int id, bool value);
    }
}
