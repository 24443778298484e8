using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Structural comparer. Without rules two objects are equal when they are of the same type
    /// and their public properties are equal, sequences item by item, values by Equals. Rules
    /// change that: equality delegates (objects are equal when any of them says so), a hash
    /// delegate, or per type the list of properties to compare.
    /// </summary>
    public class EqualityComparer : IEqualityComparer, IEnumerable
    {
        public static readonly EqualityComparer Default = new EqualityComparer();

        private readonly List<Func<object, object, bool>> _equals = new List<Func<object, object, bool>>();
        private readonly Dictionary<Type, List<Func<object, object>>> _properties = new Dictionary<Type, List<Func<object, object>>>();
        private Func<object, int> _getHashCode;

        /// <summary>
        /// Adds an equality delegate (collection initializer form).
        /// </summary>
        public void Add(Func<dynamic, dynamic, bool> equals)
        {
            _equals.Add((x, y) => equals(x, y));
        }

        /// <summary>
        /// Sets the hash delegate (collection initializer form).
        /// </summary>
        public void Add(Func<dynamic, int> getHashCode)
        {
            _getHashCode = x => getHashCode(x);
        }

        /// <summary>
        /// Compares objects of type <typeparamref name="T"/> by this property (among the others added).
        /// </summary>
        public void AddProperty<T, TProperty>(Expression<Func<T, TProperty>> property)
        {
            var getter = property.Compile();
            if (!_properties.TryGetValue(typeof(T), out var list))
                _properties[typeof(T)] = list = new List<Func<object, object>>();
            list.Add(x => getter((T) x));
        }

        /// <summary>
        /// Drops the property rules of type <typeparamref name="T"/>.
        /// </summary>
        public void Clear<T>()
        {
            _properties.Remove(typeof(T));
        }

        public bool Compare(object x, object y)
        {
            return Equals(x, y);
        }

        public new bool Equals(object x, object y)
        {
            return AreEqual(x, y, new HashSet<Tuple<object, object>>(PairComparer.Instance));
        }

        public int GetHashCode(object obj)
        {
            if (obj == null)
                return 0;
            if (_getHashCode != null)
                return _getHashCode(obj);

            return IsValue(obj.GetType()) ? obj.GetHashCode() : obj.GetType().GetHashCode();
        }

        public IEqualityComparer<T> GetComparer<T>()
        {
            return new TypedComparer<T>(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _equals.GetEnumerator();
        }

        private bool AreEqual(object x, object y, HashSet<Tuple<object, object>> visited)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            if (_equals.Count > 0)
                return _equals.Any(f => f(x, y));

            var type = x.GetType();
            var rules = _properties.FirstOrDefault(r => r.Key.IsInstanceOfType(x) && r.Key.IsInstanceOfType(y)).Value;
            if (rules != null)
                return rules.All(get => AreEqual(get(x), get(y), visited));

            if (type != y.GetType())
                return false;
            if (IsValue(type))
                return x.Equals(y);

            // An object pair already being compared further up counts as equal, so cycles end.
            if (!visited.Add(Tuple.Create(x, y)))
                return true;

            if (x is IEnumerable xs && y is IEnumerable ys)
            {
                var left = xs.Cast<object>().ToList();
                var right = ys.Cast<object>().ToList();
                return left.Count == right.Count && left.Zip(right, (a, b) => AreEqual(a, b, visited)).All(e => e);
            }

            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .All(p => AreEqual(p.GetValue(x), p.GetValue(y), visited));
        }

        private static bool IsValue(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(DateTimeOffset))
                return true;

            var equals = type.GetMethod("Equals", new[] { typeof(object) });
            return equals != null && equals.DeclaringType != typeof(object) && equals.DeclaringType != typeof(ValueType) &&
                   !typeof(IEnumerable).IsAssignableFrom(type);
        }

        private sealed class TypedComparer<T> : IEqualityComparer<T>
        {
            private readonly EqualityComparer _owner;

            public TypedComparer(EqualityComparer owner)
            {
                _owner = owner;
            }

            public bool Equals(T x, T y)
            {
                return _owner.Equals(x, y);
            }

            public int GetHashCode(T obj)
            {
                return _owner.GetHashCode(obj);
            }
        }

        private sealed class PairComparer : IEqualityComparer<Tuple<object, object>>
        {
            public static readonly PairComparer Instance = new PairComparer();

            public bool Equals(Tuple<object, object> x, Tuple<object, object> y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode(Tuple<object, object> obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item1) * 31 +
                       System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item2);
            }
        }
    }
}
