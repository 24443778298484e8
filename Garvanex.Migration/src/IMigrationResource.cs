/*
 * Narrows a migration to resources, adding an image type and redeclaring Source and Target as
 * IResource.
 */
namespace Garvanex.Migration
{
    using CentralServer;
    using Garvanex.Controls;

    public interface IMigrationResource : IMigration
    {
        ImageType ImageType { get; }
        IResource Source { get; }
        IResource Target { get; }
    }
}
