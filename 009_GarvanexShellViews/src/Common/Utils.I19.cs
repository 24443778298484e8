using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick the group of an external service, or none (id 0); true when one was
        /// taken, which is then in <paramref name="group"/>.
        /// </summary>
        public static bool SelectExternalServiceGroup(ref IResource group)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.ExternalServiceGroup });
            var groups = Globals.CurrentSession.DataReader.GetData<ExternalServiceGroup>().Values
                .OrderBy(x => x.Title)
                .Cast<IResource>();
            var none = new DefaultResource(CSObjectTypes.ExternalServiceGroup, ResourceType.VisualGroup, Resources.None);
            return SelectOneResource(ref group, new IResource[] { none }.Concat(groups));
        }
    }
}
