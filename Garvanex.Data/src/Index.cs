/*
 * Two-way map: _values gives each key's value, and _keys gives, for each value, the set of keys
 * holding it, so counting or listing keys by value needs no scan. Every change updates both
 * dictionaries, and a value whose key set becomes empty is dropped. The IIndex members cast their
 * object arguments to the generic types and forward to the typed methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Data
{
    public class Index<TKey, TValue> : IIndex
    {
        private readonly IDictionary<TKey, TValue> _values;
        /// <summary>
        /// Invariant: a key k is in _keys[v] exactly when _values[k] equals v, and no empty sets
        /// are kept.
        /// </summary>
        private readonly IDictionary<TValue, HashSet<TKey>> _keys;

        public Index()
        {
            _values = new Dictionary<TKey, TValue>();
            _keys = new Dictionary<TValue, HashSet<TKey>>();
        }
        /// <summary>
        /// An unknown key is a no-op.
        /// </summary>
        public void Remove(TKey key)
        {
            if (!_values.TryGetValue(key, out var value))
                return;
            _values.Remove(key);
            var hashSet = _keys[value];
            hashSet.Remove(key);
            if (hashSet.Count == 0)
                _keys.Remove(value);
        }
        /// <summary>
        /// Throws ArgumentException for a key already present, before _keys is touched, so the two
        /// maps stay consistent.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            _values.Add(key, value);
            if (!_keys.TryGetValue(value, out var keys))
            {
                keys = new HashSet<TKey>();
                _keys.Add(value, keys);
            }

            keys.Add(key);
        }
        /// <summary>
        /// Moves an existing key from its old value's set to the new value's set. For example, key
        /// 5 changed from value 1 to value 2: _keys[1] loses 5 and is dropped if now empty, and
        /// _keys[2] gains 5.
        /// </summary>
        public void AddOrUpdate(TKey key, TValue value)
        {
            if (_values.TryGetValue(key, out var val))
            {
                _values[key] = value;
                var hashSet = _keys[val];
                hashSet.Remove(key);
                if (hashSet.Count == 0)
                    _keys.Remove(val);
            }
            else
            {
                _values[key] = value;
            }

            if (!_keys.TryGetValue(value, out var keys))
            {
                keys = new HashSet<TKey>();
                _keys.Add(value, keys);
            }

            keys.Add(key);
        }
        public int CountByValue(TValue value)
        {
            if (_keys.TryGetValue(value, out var hashSet))
                return hashSet.Count;
            return 0;
        }

        void IIndex.Remove(object key)
        {
            Remove((TKey)key);
        }

        void IIndex.Add(object key, object value)
        {
            Add((TKey)key, (TValue)value);
        }

        void IIndex.AddOrUpdate(object key, object value)
        {
            AddOrUpdate((TKey)key, (TValue)value);
        }

        int IIndex.CountByValue(object value)
        {
            return CountByValue((TValue)value);
        }

        /// <summary>
        /// An unknown value gives an empty array; otherwise the result is a new array of the
        /// matching keys.
        /// </summary>
        object[] IIndex.GetKeys(object value)
        {
            if (!_keys.TryGetValue((TValue)value, out var hashSet))
                return Array.Empty<object>();
            return hashSet?.Cast<object>().ToArray();
        }
    }
}
