using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Utililities
{
    public static class CollectionHelpers
    {
        /// <summary>
        /// Compares a saved list with the current one. Items are matched by
        /// <paramref name="idComparer"/>; matched items that differ by <paramref name="equalityComparer"/>
        /// are updates. Returns true when nothing was added, deleted or updated.
        /// </summary>
        public static bool Compare<T>(IEnumerable<T> saved, IEnumerable<T> current, IEqualityComparer<T> idComparer,
            IEqualityComparer<T> equalityComparer, out IList<T> itemsToAdd, out IList<T> itemsToDelete,
            out IList<T> itemsToUpdate, out IList<T> unchangedItems)
        {
            var savedList = (saved ?? Enumerable.Empty<T>()).ToList();
            var currentList = (current ?? Enumerable.Empty<T>()).ToList();

            itemsToAdd = currentList.Where(x => !savedList.Contains(x, idComparer)).ToList();
            itemsToDelete = savedList.Where(x => !currentList.Contains(x, idComparer)).ToList();
            itemsToUpdate = new List<T>();
            unchangedItems = new List<T>();
            foreach (var item in currentList)
            {
                var savedItem = savedList.FirstOrDefault(x => idComparer.Equals(x, item));
                if (!savedList.Contains(item, idComparer))
                    continue;
                if (equalityComparer.Equals(savedItem, item))
                    unchangedItems.Add(item);
                else
                    itemsToUpdate.Add(item);
            }

            return itemsToAdd.Count == 0 && itemsToDelete.Count == 0 && itemsToUpdate.Count == 0;
        }

        /// <summary>
        /// True when both hold the same items, each as often, in any order.
        /// </summary>
        public static bool ContainSameElements<T>(IEnumerable<T> x, IEnumerable<T> y)
        {
            var left = (x ?? Enumerable.Empty<T>()).ToList();
            var right = (y ?? Enumerable.Empty<T>()).ToList();
            if (left.Count != right.Count)
                return false;

            foreach (var item in left)
            {
                var index = right.IndexOf(item);
                if (index < 0)
                    return false;
                right.RemoveAt(index);
            }

            return true;
        }
    }
}
