using System;

namespace Garvanex.Infrastructure.Annotations
{
    /// <summary>
    /// Marks a symbol that is used only through reflection, binding or a designer, so code
    /// inspections must not report it as unused.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a parameter, return value or member that must never be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}

namespace Garvanex.Infrastructure.Annotations
{
    /// <summary>
    /// A fixed identifier of a class, kept when the class is renamed (for settings and remembered
    /// dialog answers).
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
    public sealed class IdAttribute : System.Attribute
    {
        public IdAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
