/*
 * Equality comparer over IChangeable whose test looks only at the second argument's change state.
 * Hashes come from each object's own GetHashCode, and a shared instance is built lazily.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utililities
{
#region Preambula

    public class ChangeableComparer : IEqualityComparer<IChangeable>, IEqualityComparer
    {
#endregion
#region Static Properties

        public static ChangeableComparer Default
        {
            // Created on first read and cached in _default from then on.
            get { return _default ?? (_default = new ChangeableComparer()); }
        }
#endregion
#region Methods

        /// <summary>
        /// x is never read, so Equals(a, b) is true for any a whenever b is null or b.IsChanged is
        /// false.
        /// </summary>
        public bool Equals(IChangeable x, IChangeable y)
        {
            if (y == null)
                return true;

            return !y.IsChanged;
        }

        public int GetHashCode(IChangeable obj)
        {
            return obj.GetHashCode();
        }

        /// <summary>
        /// The casts throw InvalidCastException for arguments that are not IChangeable.
        /// </summary>
        bool IEqualityComparer.Equals(object x, object y)
        {
            return Equals((IChangeable) x, (IChangeable) y);
        }

        public int GetHashCode(object obj)
        {
            return GetHashCode((IChangeable) obj);
        }
#endregion
#region Static and Constant Fields

        private static ChangeableComparer _default;

#endregion
    }
}
