/*
 * Adds ReadConfig and SaveConfig to ISupportUpdate, with CentralServer.AccessControlConfig
 * qualified because the bare name would bind to this namespace.
 */
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig
{
    public interface IAccessControlConfigViewModel : ISupportUpdate
    {
        void ReadConfig(CentralServer.AccessControlConfig resource);
        void SaveConfig(CentralServer.AccessControlConfig resource);
    }
}
