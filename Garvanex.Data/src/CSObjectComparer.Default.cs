using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// <see cref="CSObjectComparer{T}"/> for objects of any type, with one shared instance.
    /// </summary>
    public class CSObjectComparer : CSObjectComparer<ICSObject>
    {
        public static readonly CSObjectComparer Default = new CSObjectComparer();
    }
}
