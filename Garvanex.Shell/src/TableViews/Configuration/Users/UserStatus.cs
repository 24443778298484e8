/*
 * User statuses Unknown 0, Enabled 1, Disabled 2 and ExternallyDisabled 4; no member has value 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Garvanex.Shell.Views.TableViews.Configuration.Users
{
    public enum UserStatus
    {
        [Display(Name = "")]
        Unknown,
        /// <summary>
        /// These resource keys are string literals rather than nameof, so a renamed key is not
        /// caught when compiling.
        /// </summary>
        [Display(ResourceType = typeof(Garvanex.Shell.Properties.Resources), Name = "EnabledDisabledFormatter_Format_enabled")]
        Enabled,
        [Display(ResourceType = typeof(Garvanex.Shell.Properties.Resources), Name = "EnabledDisabledFormatter_Format_disabled")]
        Disabled,
        [Display(ResourceType = typeof(Garvanex.Shell.Properties.Resources), Name = "UserStatusFormatter_Format_disabled_externally")]
        ExternallyDisabled = 4,
    }
}
