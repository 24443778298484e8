/*
 * Connection states with implicit values None 0, Connected 1 and Diconnected 2; only the last two
 * carry a Display name from Resources.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public enum ConnectionState
    {
        None,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ConnectionState_Connected))]
        Connected,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.ConnectionState_Disconnected))]
        Diconnected
    }
}
