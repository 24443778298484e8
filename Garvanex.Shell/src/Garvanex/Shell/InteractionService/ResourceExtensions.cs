using CentralServer;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.InteractionService.ClientModelExtensions
{
    public static class ResourceExtensions
    {
        /// <summary>
        ///     The "no resource" choice of the pickers: id 0, which the server reads as no reference.
        /// </summary>
        public static readonly IResource NoneResource = new Resource { Id = 0, Type = ResourceType.Unknown, Title = Resources.ResourceExtensions_NoneResource };
    }
}
