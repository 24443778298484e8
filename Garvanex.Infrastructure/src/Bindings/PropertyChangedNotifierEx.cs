using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Notifier that can raise PropertyChanged for a whole group of its properties at once; the
    /// groups come from <see cref="NotifyPropertyChangedAttribute"/>.
    /// </summary>
    public class PropertyChangedNotifierEx : PropertyChangedNotifier
    {
        private static readonly ConcurrentDictionary<Tuple<Type, bool>, string[]> GroupCache =
            new ConcurrentDictionary<Tuple<Type, bool>, string[]>();

        private readonly List<string> _registered = new List<string>();
        private readonly List<string> _registeredUnnotified = new List<string>();

        /// <summary>
        /// With <c>true</c>, the full notification after loading: raises PropertyChanged for every
        /// public readable property and every registered one, whatever its group. With <c>false</c>,
        /// only the group marked <c>false</c> (<see cref="NotifyGroup"/>).
        /// </summary>
        protected virtual void NotifyProperties(bool notify = true)
        {
            if (notify)
                NotifyGroup(true);
            NotifyGroup(false);
        }

        /// <summary>
        /// Raises PropertyChanged for every public readable property whose group flag equals
        /// <paramref name="notify"/> (a property without the attribute belongs to the <c>true</c>
        /// group), and for the properties registered with that group (<see cref="RegisterProperty{TViewModel,TProperty}"/>
        /// registers with <c>true</c>).
        /// </summary>
        protected void NotifyGroup(bool notify)
        {
            foreach (var name in notify ? GetGroup(GetType(), true).Union(_registered) : GetGroup(GetType(), false).Union(_registeredUnnotified))
                OnPropertyChanged(name);
        }

        /// <summary>
        /// Adds a property that every bulk notification raises, whatever its group.
        /// </summary>
        protected void RegisterProperty<TViewModel, TProperty>(Expression<Func<TViewModel, TProperty>> property)
        {
            var name = ReflectionHelpers.GetPropertyName(property);
            if (!_registered.Contains(name))
                _registered.Add(name);
        }

        /// <summary>
        /// Adds a property to the bulk notification of the given group.
        /// </summary>
        protected void RegisterProperty<TViewModel, TProperty>(Expression<Func<TViewModel, TProperty>> property, bool notify)
        {
            var list = notify ? _registered : _registeredUnnotified;
            var name = ReflectionHelpers.GetPropertyName(property);
            if (!list.Contains(name))
                list.Add(name);
        }

        internal static string[] GetGroup(Type type, bool notify)
        {
            return GroupCache.GetOrAdd(Tuple.Create(type, notify), key => key.Item1
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Where(p => (p.GetCustomAttribute<NotifyPropertyChangedAttribute>(true)?.Notify ?? true) == key.Item2)
                .Select(p => p.Name)
                .Distinct()
                .ToArray());
        }
    }
}
