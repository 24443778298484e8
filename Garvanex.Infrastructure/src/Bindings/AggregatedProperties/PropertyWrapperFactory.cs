/*
 * Builds untyped accessors for one property of a typed item. The factory compiles a getter from
 * the given lambda and, unless read-only is asked for, a setter that assigns the same member. It
 * hides both behind IItemPropertyWrapper, so callers pass items and values as object.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// Reads and writes one property of an item whose class is known only to the wrapper.
    /// </summary>
    public interface IItemPropertyWrapper
    {
        string Name { get; }

        bool IsReadOnly { get; }

        object GetValue(object item);

        void SetValue(object item, object value);
    }

    public static class PropertyWrapperFactory
    {
        /// <summary>
        /// Wraps the property the lambda names (x => x.Property); a read-only wrapper refuses to write.
        /// </summary>
        public static IItemPropertyWrapper CreatePropertyWrapper<TItem, TValue>(Expression<Func<TItem, TValue>> property, bool isReadOnly)
        {
            // Accepts a plain member access or one wrapped in a conversion, as in x =>
            // (object)x.Count where the value type is object; any other body throws
            // ArgumentException.
            var member = property.Body as MemberExpression
                ?? (property.Body as UnaryExpression)?.Operand as MemberExpression
                ?? throw new ArgumentException("The expression must name a property.", nameof(property));

            Action<TItem, TValue> setter = null;
            if (!isReadOnly)
            {
                var item = Expression.Parameter(typeof(TItem), "item");
                var value = Expression.Parameter(typeof(TValue), "value");
                var target = Expression.MakeMemberAccess(item, member.Member);
                // The setter is compiled from the same member the getter reads, so getter and
                // setter address one property.
                setter = Expression.Lambda<Action<TItem, TValue>>(Expression.Assign(target, value), item, value).Compile();
            }

            return new ItemPropertyWrapper<TItem, TValue>(member.Member.Name, property.Compile(), setter);
        }

        private sealed class ItemPropertyWrapper<TItem, TValue> : IItemPropertyWrapper
        {
            private readonly Func<TItem, TValue> _getter;
            private readonly Action<TItem, TValue> _setter;

            public ItemPropertyWrapper(string name, Func<TItem, TValue> getter, Action<TItem, TValue> setter)
            {
                Name = name;
                _getter = getter;
                _setter = setter;
            }

            public string Name { get; }

            public bool IsReadOnly => _setter == null;

            public object GetValue(object item) => _getter((TItem)item);

            public void SetValue(object item, object value)
            {
                if (_setter == null)
                    throw new InvalidOperationException($"Property {Name} is read-only.");

                // Null becomes default(TValue), so writing null to an int property stores 0; any
                // other value is cast to TValue and must be of that type.
                _setter((TItem)item, value == null ? default(TValue) : (TValue)value);
            }
        }
    }
}
