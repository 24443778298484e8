/*
 * Cloneable wrapper pairing a CentralServer object with a settable enabled flag.
 */
using CentralServer;
using System;

namespace Garvanex.Shell.Views.Common
{
    public interface IEnableableCsObject : ICloneable
    {
        bool Enabled { get; set; }

        ICSObject CsObject { get; }
    }
}
