/*
 * Lets the user choose resources to become parents of a fixed list of target resources, then
 * creates those parent-child relations on the server. The base class receives a query over
 * Main-database resources that keeps those passing the membership function for the given type,
 * drops any whose Id matches a target, and sorts by type, then title. On OK, each selected item is
 * linked to every target in one update request.
 */
using CentralServer;
using static Garvanex.Controls.UiGlobals;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Shell.Views.Common
{
    public class AddToGroupSelectorViewModel : MultipleGridSelectorViewModel<CentralServer.IResource>
    {
        private readonly IList<CentralServer.IResource> _targets;

        /// <summary>
        /// The lambda captures resources, so the exclusion is checked against the targets' Ids
        /// whenever the base class runs the query.
        /// </summary>
        public AddToGroupSelectorViewModel(CSObjectTypes resourceType, IList<CentralServer.IResource> resources)
            : base(() => Globals.CurrentSession.DataReader
                  .GetData<CentralServer.Resource>(DatabaseType.Main).Values
                  .Where(x => ServerModelHelpers.GetMembershipFunction(resourceType)(x))
                  .ToList()
                  .Where(x => !resources.Select(r => r.Id).Contains(x.Id))
                  .OrderBy(x => x.Type)
                  .ThenBy(x => x.Title, Comparers.DefaultStringComparer))
        {
            Caption = Garvanex.Shell.Properties.Resources.AddToGroupViewModel_Caption;
            _targets = resources;

            CreateFolderFilterViewModel();
        }

        public override void ExecuteOkCommand()
        {
            var request = new CentralServer.UpdateRequest();
            // One relation is created for every pair of chosen group and target, so 2 groups and 3
            // targets give 6 relations, all sent in one request.
            foreach (var sel in GetSelectedItems())
            {
                foreach (var target in _targets)
                {
                    // The chosen item is the parent and the target the child.
                    var r = new CentralServer.Relation
                    {
                        ChildId = target.Id,
                        ParentId = sel.Id,
                    };
                    var req = new CentralServer.UpdateRequestObject(CentralServer.RequestOperationType.Create, r);
                    request.UpdateRequestObjects.Add(req);
                }
            }

            var result = Utils.UpdateObjects(request, DatabaseType.Main);
            // On failure or when nothing was sent, the dialog stays open.
            if (result == null || result.ErrorCode != 0)
                return;


            // Reached only when the update returned a result with ErrorCode 0.
            Close(true);
        }
    }
}
