/*
 * Pairs an event's EventArgs with an extra object so both travel together; the constructor sets
 * both and accepts either as null.
 */
using System;

namespace DraroDex.Plugins.OSS.Models.Parameter
{
    public class ObjectEventParameter
    {
        public EventArgs EventArgs { get; set; }

        public object Param { get; set; }

        public ObjectEventParameter(EventArgs eventArgs, object param)
        {
            EventArgs = eventArgs;
            Param = param;
        }
    }
}
