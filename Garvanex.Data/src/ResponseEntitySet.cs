/*
 * Pairs an entity set with a version number for server responses, forwarding typed map lookups to
 * the wrapped set and converting implicitly to a plain EntitySet.
 */
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// 服务器响应使用的实体集
    /// </summary>
    public class ResponseEntitySet
    {
        public ResponseEntitySet(EntitySet entitySet, int version)
        {
            EntitySet = entitySet;
            Version = version;
        }

        /// <summary>
        /// 实体集
        /// </summary>
        public EntitySet EntitySet { get; }
        
        /// <summary>
        /// 该List的版本号
        /// </summary>
        public int Version { get; }

        /// <summary>
        /// Delegates straight to the wrapped EntitySet.
        /// </summary>
        public EntityMap<T> GetEntityMap<T>() where T : ICSObject
        {
            return EntitySet.GetEntityMap<T>();
        }

        /// <summary>
        /// Lets a ResponseEntitySet be passed wherever an EntitySet is expected, dropping the
        /// version; a null value throws NullReferenceException.
        /// </summary>
        public static implicit operator EntitySet(ResponseEntitySet value)
        {
            return value.EntitySet;
        }
    }
}
