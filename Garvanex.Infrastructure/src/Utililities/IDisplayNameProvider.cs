/*
 * Contract for objects that expose a human-readable name for display.
 */
namespace Garvanex.Infrastructure.Utililities
{
    public interface IDisplayNameProvider
    {
        string DisplayName { get; }
    }
}
