/*
 * Authorization choices with explicit values, Server 0 and OAuth 1, each showing a Display name
 * from a nameof Resources key.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common.Login
{
    public enum AuthorizationType
    {
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.AuthorizationType_Server))]
        Server = 0,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.AuthorizationType_OAuth))]
        OAuth = 1,
    }
}
