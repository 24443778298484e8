namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery
{
    /// <summary>Grids of the server auto-discovery wizard.</summary>
    public enum ServerAutoDiscoveryGridViewType
    {
        FoundServers
    }

    /// <summary>Pages of the server auto-discovery wizard, one navigation item each.</summary>
    public enum ServerAutoDiscoveryViewType
    {
        ServerParameters
    }
}
