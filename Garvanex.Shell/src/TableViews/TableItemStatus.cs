/*
 * Table item statuses with implicit, sequential values from None at 0 to Disabled at 6. Each has a
 * Display name from a Resources key chosen with nameof, so renaming a key without updating it
 * fails to compile. None is also default(TableItemStatus), so an uninitialised status field reads
 * as None.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews
{
    public enum TableItemStatus
    {
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.TableItemStatus_None))]
        None,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.TableItemStatus_Unknown))]
        Unknown,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.TableItemStatus_Success))]
        Success,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.TableItemStatus_Warning))]
        Warning,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.TableItemStatus_Error))]
        Error,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.TableItemStatus_Critical))]
        Critical,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.TableItemStatus_Disabled))]
        Disabled
    }
}
