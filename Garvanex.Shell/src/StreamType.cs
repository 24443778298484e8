/*
 * Names the main and secondary video streams, each with a localized display name key from the
 * resources.
 */
using System.ComponentModel.DataAnnotations;

namespace Garvanex.Shell.Views;
public enum StreamType
{
    [Display(ResourceType = typeof(Properties.Resources), Name = "StreamType_Mainstream")] Mainsteam,
    [Display(ResourceType = typeof(Properties.Resources), Name = "StreamType_Substream")] Substream
}
