/*
 * Grants or denies access by a constant set at construction, so CheckAccess never reads session or
 * global state.
 */
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews
{
    public class FixedRestriction: IRestriction
    {
        private readonly bool _allow;

        /// <summary>
        /// The two shared instances cover both possible answers, so callers need not build new
        /// ones.
        /// </summary>
        public static readonly IRestriction Allowed = new FixedRestriction(true);
        public static readonly IRestriction Restricted = new FixedRestriction(false);

        public FixedRestriction(bool allow)
        { 
            _allow = allow;
        }

        public bool CheckAccess()
        {
            return _allow;
        }
    }
}
