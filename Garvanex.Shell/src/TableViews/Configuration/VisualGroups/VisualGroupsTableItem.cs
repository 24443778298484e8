/*
 * A table row for a VisualGroup, passed straight to the ResourceTableItem base and adding no
 * members of its own.
 */
using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.VisualGroups
{
    public class VisualGroupsTableItem : ResourceTableItem
    {
        public VisualGroupsTableItem(VisualGroup userGroup)
            : base(userGroup)
        {

        }
    }
}
