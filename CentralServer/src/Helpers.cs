using System;
using System.Collections.Generic;

namespace CentralServer
{
    /// <summary>
    /// An object that can be switched off without being deleted.
    /// </summary>
    public interface IEnableable
    {
        bool IsEnabled { get; set; }
    }

    /// <summary>
    /// Ids of the device models every central server has built in: replication of another server's
    /// channels, and replication from exported files.
    /// </summary>
    public static class BuiltInDeviceModels
    {
        public const int Replication = 900;

        public const int FileBasedReplication = 901;
    }

    /// <summary>
    /// A set of flags given as one or more values (for example the two numbers of an audit record),
    /// taken together.
    /// </summary>
    public struct Flags<T> where T : struct, IConvertible
    {
        private readonly ulong _bits;

        public Flags(params long[] values)
        {
            _bits = 0;
            foreach (var value in values)
                _bits |= unchecked((ulong)value);
        }

        /// <summary>
        /// Each set flag on its own, lowest first.
        /// </summary>
        public IEnumerable<T> GetFlags()
        {
            for (var bit = 0; bit < 64; bit++)
            {
                var flag = 1UL << bit;
                if ((_bits & flag) != 0)
                    yield return (T)Convert.ChangeType(unchecked((long)flag), typeof(T));
            }
        }
    }
}
