using System;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Marks a field (for example a page type) that only users passing the restriction may use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class RestrictionAttribute : Attribute
    {
        public abstract IRestriction Restriction { get; }
    }
}
