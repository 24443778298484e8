using System;
using System.Reflection;

namespace CentralServer
{
    /// <summary>
    /// Lookups on a read-only entity set that give null for a missing map or item.
    /// </summary>
    public static class EntitySetExtensions
    {
        private static readonly MethodInfo GetReadOnlyEntityMapMethod = typeof(IReadOnlyEntitySet).GetMethod(nameof(IReadOnlyEntitySet.GetReadOnlyEntityMap));

        public static T GetItemOrDefault<T>(this IReadOnlyEntitySet entitySet, int id) where T : class, ICSObject
        {
            return entitySet.TryGetItem(typeof(T), id, out var item) ? (T)item : null;
        }

        /// <summary>
        /// Adds the object to the map of its class, replacing one with the same id.
        /// </summary>
        public static void AddItem(this EntitySet entitySet, ICSObject item) => entitySet.Add(item);

        /// <summary>
        /// The map of <paramref name="type"/>, or null when the set holds none.
        /// </summary>
        public static IReadOnlyEntityMap GetValueOrDefault(this IReadOnlyEntitySet entitySet, Type type)
        {
            if (type == null || !typeof(ICSObject).IsAssignableFrom(type))
                return null;
            if (entitySet is EntitySet set && !set.Contains(type))
                return null;
            return (IReadOnlyEntityMap)GetReadOnlyEntityMapMethod.MakeGenericMethod(type).Invoke(entitySet, null);
        }
    }
}
