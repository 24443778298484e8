/*
 * Reads and writes the links between the edited resource and the page's candidates as Relation
 * objects. ReadSelectedIds caches the matching relations in _relations and returns their other
 * ends; WriteChanges then turns removed ids into deletes of those cached relations and added ids
 * into new relations, so it needs a prior ReadSelectedIds for the same resource.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.Relations
{
    /// <summary>
    /// Selector page whose links are relations of the resource graph: the edited resource is the
    /// parent of the chosen resources or, with <see cref="EditedIsParent"/> false, their child.
    /// </summary>
    public abstract class RelationSelectorViewModel : ResourceSelectorViewModel
    {
        private readonly List<Relation> _relations = new List<Relation>();

        protected RelationSelectorViewModel(bool editedIsParent)
        {
            EditedIsParent = editedIsParent;
        }

        protected bool EditedIsParent { get; }

        protected override IEnumerable<int> ReadSelectedIds(ICSObject resource, ObjectResult response)
        {
            // A relation counts only when its other end is one of this page's candidates, so
            // relations to other kinds of resource stay off the page and untouched.
            var candidates = new HashSet<int>(GetCandidates(resource).Select(x => x.Id));
            _relations.Clear();
            // The relations are read fresh, so links changed elsewhere since login show.
            _relations.AddRange(Globals.CurrentSession.DataReader.GetData<Relation>().Values
                .Where(x => (EditedIsParent ? x.ParentId : x.ChildId) == resource.Id && candidates.Contains(GetOtherId(x))));
            return _relations.Select(GetOtherId);
        }

        protected override void WriteChanges(ICSObject resource, UpdateRequest request, IList<int> addedIds, IList<int> removedIds)
        {
            // With EditedIsParent true, the relation Parent 5, Child 9 is deleted when removedIds
            // holds 9.
            foreach (var relation in _relations.Where(x => removedIds.Contains(GetOtherId(x))))
            {
                request.UpdateRequestObjects.Add(relation.ToDeleteRequestObject());
            }

            foreach (var id in addedIds)
            {
                // With EditedIsParent false, resource 5 and added id 9 give Parent 9, Child 5.
                var relation = new Relation
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    ParentId = EditedIsParent ? resource.Id : id,
                    ChildId = EditedIsParent ? id : resource.Id
                };
                request.UpdateRequestObjects.Add(relation.ToUpdateRequestObject());
            }
        }

        private int GetOtherId(Relation relation)
        {
            return EditedIsParent ? relation.ChildId : relation.ParentId;
        }
    }
}
