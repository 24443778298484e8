using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Relations
{
    /// <summary>
    /// Subjects page: the face and licence-plate subjects the resource holds as its children.
    /// </summary>
    public class SubjectsViewModel : RelationSelectorViewModel
    {
        public SubjectsViewModel() : base(true)
        {
        }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            var reader = Globals.CurrentSession.DataReader;
            return reader.GetCache<SubjectFr>().Values.Cast<IResource>()
                .Concat(reader.GetCache<SubjectLpr>().Values);
        }
    }
}
