/*
 * A sealed Resource that holds only an id and a fixed title read from the Properties resources.
 */
using CentralServer;
using Garvanex.Data.Properties;

namespace Garvanex.Data
{
    public sealed class UnknownResource : Resource
    {
        public UnknownResource(int id)
        {
            Id = id;
            Title = Resources.UnknownResource_Title;
        }

    }
}
