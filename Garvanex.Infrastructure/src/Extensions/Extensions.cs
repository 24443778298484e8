using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Garvanex.Infrastructure.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Null-safe member access: the getter's result, or <paramref name="defaultValue"/> when the
        /// object is null.
        /// </summary>
        public static TResult Get<T, TResult>(this T obj, Func<T, TResult> getter, TResult defaultValue = default(TResult))
        {
            return obj == null ? defaultValue : getter(obj);
        }

        /// <summary>
        /// Applies settings to an object inside an expression, such as an initializer, and returns
        /// the object.
        /// </summary>
        public static T Set<T>(this T obj, Action<T> set)
        {
            set(obj);
            return obj;
        }

        /// <summary>
        /// Attributes of the object's class (null for a null object).
        /// </summary>
        public static IEnumerable<T> GetClassAttributes<T>(this object obj, bool inherit = true) where T : Attribute
        {
            return obj?.GetType().GetCustomAttributes(typeof(T), inherit).OfType<T>();
        }

        /// <summary>
        /// Index of the first item that matches, or -1.
        /// </summary>
        public static int IndexOfFirst<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in items)
            {
                if (predicate(item))
                    return index;
                index++;
            }

            return -1;
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// Attributes of the enum member (empty when the value names no single member).
        /// </summary>
        public static IEnumerable<T> GetEnumAttributes<T>(this Enum value) where T : Attribute
        {
            var field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field == null ? Enumerable.Empty<T>() : field.GetCustomAttributes(typeof(T), false).OfType<T>();
        }

        /// <summary>
        /// The name of the member from its Display (or Description) attribute, else the member name.
        /// </summary>
        public static string GetEnumDisplayName(this Enum value)
        {
            var display = value.GetEnumAttributes<DisplayAttribute>().FirstOrDefault();
            var name = display?.GetName();
            if (!string.IsNullOrEmpty(name))
                return name;

            var description = value.GetEnumAttributes<DescriptionAttribute>().FirstOrDefault();
            return !string.IsNullOrEmpty(description?.Description) ? description.Description : value.ToString();
        }

        /// <summary>
        /// True when the value has at least one of the flags.
        /// </summary>
        public static bool HasAnyFlag(this Enum value, Enum flags)
        {
            return (Convert.ToUInt64(value) & Convert.ToUInt64(flags)) != 0;
        }

        /// <summary>
        /// The value with the flag set or cleared.
        /// </summary>
        public static T SetFlag<T>(this T value, T flag, bool set) where T : struct
        {
            if (!typeof(T).IsEnum)
                throw new ArgumentException($"{typeof(T).Name} is not an enum.", nameof(value));

            var bits = Convert.ToUInt64(value);
            var mask = Convert.ToUInt64(flag);
            var result = set ? bits | mask : bits & ~mask;
            return (T) Enum.ToObject(typeof(T), result);
        }
    }
}
