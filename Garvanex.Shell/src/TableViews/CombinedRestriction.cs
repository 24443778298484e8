using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    /// Grants access only when every one of its restrictions grants it.
    /// </summary>
    public class CombinedRestriction : IRestriction
    {
        private readonly List<IRestriction> _restrictions;

        public CombinedRestriction(params IRestriction[] restrictions)
        {
            _restrictions = restrictions.ToList();
        }

        public bool CheckAccess()
        {
            return _restrictions.All(x => x.CheckAccess());
        }
    }
}
