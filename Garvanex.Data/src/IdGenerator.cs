/*
 * Hands out decreasing ids under a lock. With the default start of -100, the first call returns
 * -101 and the next -102.
 */
using System;

namespace Garvanex.Data
{
    public class IdGenerator
    {
        private int _id;

        /// <summary>
        ///     Object for synchronization of id access.
        /// </summary>
        private readonly object _idSyncLock = new object();

        public IdGenerator(int id = -100)
        {
            _id = id;
        }
        public int GetNextId()
        {
            lock (_idSyncLock)
            {
                return --this._id;
            }
        }
    }
}
