using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.DetailViews.Shared.Relations;

namespace Garvanex.Shell.Views.DetailViews.Shared.Groups
{
    /// <summary>
    /// Members page of a group: the resources the group holds through relations whose parent is
    /// the group. The candidates are the resources the server model lets the group type hold.
    /// </summary>
    public class MembersViewModel : RelationSelectorViewModel
    {
        private readonly Func<IResource, bool> _isMember;

        public MembersViewModel(CSObjectTypes csObjectType) : base(true)
        {
            CsObjectType = csObjectType;
            _isMember = ServerModelHelpers.GetMemberFunction(csObjectType) ?? (x => false);
        }

        public CSObjectTypes CsObjectType { get; }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values.Where(x => _isMember(x)).Cast<IResource>();
        }
    }
}
