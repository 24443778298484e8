using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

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

        /// <summary>
        /// Raises PropertyChanged for every public readable property whose group flag equals
        /// <paramref name="notify"/>; a property without the attribute belongs to the <c>true</c> group.
        /// </summary>
        protected void NotifyProperties(bool notify)
        {
            foreach (var name in GetGroup(GetType(), notify))
                OnPropertyChanged(name);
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
