using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Gives resources titles that no other object of their kind in a set holds ("Camera" becomes
    /// "Camera (2)" when taken).
    /// </summary>
    public class ResourceNamingHelper
    {
        private readonly IReadOnlyEntitySet _items;
        private readonly IUniqueValueStrategy<string> _strategy = new ResourceNamingStrategy();

        public ResourceNamingHelper(IReadOnlyEntitySet items)
        {
            _items = items;
        }

        /// <summary>
        /// Changes the resource's title when another object of its kind in the set holds it; the
        /// resource itself may be in the set.
        /// </summary>
        public void UpdateTitle(IResource resource)
        {
            var taken = new HashSet<string>((_items.GetValueOrDefault(resource.GetType())?.Objects ?? Enumerable.Empty<ICSObject>())
                .Where(x => !ReferenceEquals(x, resource))
                .OfType<IResource>()
                .Select(x => x.Title));
            var title = resource.Title;
            for (var attempt = 1; taken.Contains(title); attempt++)
            {
                title = _strategy.GetCandidate(resource.Title, attempt);
            }

            resource.Title = title;
        }
    }
}
