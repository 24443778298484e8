using System.Linq;

namespace CentralServer
{
    /// <summary>
    /// Index upkeep of an entity map.
    /// </summary>
    public static class EntityMapIndices
    {
        /// <summary>
        /// Builds the map's id index again from the objects it holds: every object is filed under
        /// its own current <see cref="ICSObject.Id"/>, so objects whose id was set or changed after
        /// they were added (a copy, a new object) are found by that id. Two objects with one id
        /// leave the later one.
        /// </summary>
        public static void CreateIndices(this IEntityMap map)
        {
            var objects = map.Objects.ToList();
            map.Clear();
            foreach (var item in objects)
            {
                map.AddObject(item.Id, item);
            }
        }
    }
}
