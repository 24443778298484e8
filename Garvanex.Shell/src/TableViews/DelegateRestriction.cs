/*
 * Adapts a Func<bool> to IRestriction: CheckAccess invokes the delegate given at construction and
 * returns its result.
 */
using System;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews
{
    public class DelegateRestriction : IRestriction
    {
        private readonly Func<bool> _checkAccess;

        public DelegateRestriction(Func<bool> checkAccess)
        {
            _checkAccess = checkAccess;
        }

        public bool CheckAccess() => _checkAccess.Invoke();
    }
}
