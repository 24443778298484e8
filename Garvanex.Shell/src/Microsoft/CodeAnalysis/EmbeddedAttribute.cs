/*
 * Empty, sealed marker attribute, visible only inside this assembly.
 */
namespace Microsoft.CodeAnalysis
{
    using System;

    internal sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute()
            : base()
        {
        }
    }
}
