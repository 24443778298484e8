using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Relations
{
    /// <summary>
    /// Related resources page: any resources the edited one holds as children in the resource
    /// graph.
    /// </summary>
    public class RelatedResourcesPageViewModel : RelationSelectorViewModel
    {
        public RelatedResourcesPageViewModel() : base(true)
        {
        }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values.Cast<IResource>();
        }
    }
}
