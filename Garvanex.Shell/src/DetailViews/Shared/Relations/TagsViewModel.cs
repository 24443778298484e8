using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Relations
{
    /// <summary>
    /// Tags page: the tags attached to the resource. A tag is the parent of the resources it
    /// marks.
    /// </summary>
    public class TagsViewModel : RelationSelectorViewModel
    {
        public TagsViewModel() : base(false)
        {
        }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            return Globals.CurrentSession.DataReader.GetCache<Tag>().Values.Cast<IResource>();
        }
    }
}
