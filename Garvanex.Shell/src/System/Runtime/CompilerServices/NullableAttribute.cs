/*
 * Internal attribute holding nullability flags as a byte array, allowed once per class, event,
 * property, field, parameter, return value or generic parameter and not inherited.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Event |
                    AttributeTargets.Property |
                    AttributeTargets.Field |
                    AttributeTargets.Parameter |
                    AttributeTargets.ReturnValue |
                    AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)
    ]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Wraps the single flag in a one-element array.
        /// </summary>
        public NullableAttribute(byte flag) => NullableFlags = new byte[] { flag };

        /// <summary>
        /// The given array is stored by reference.
        /// </summary>
        public NullableAttribute(byte[] flags) => NullableFlags = flags;
    }
}
