/*
 * Lists the motion detector update choices offered for bulk channel edits. Each member's Display
 * attribute names a key in Properties.Resources, so the label shown for a value comes from that
 * resource file rather than from the member name.
 */
using System.ComponentModel.DataAnnotations;

namespace Garvanex.Shell.Views.BulkEdit.Channel
{
    public enum MotionDetectorUpdateMode
    {
        /// <summary>
        /// Because it is declared first, None has the underlying value 0, which is also the default
        /// of any unassigned field of this type.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "MotionDetectorUpdateMode_None")]
        None,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MotionDetectorUpdateMode_Disabled")]
        Disabled,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MotionDetectorUpdateMode_HardwareOrSoftwareHighPerformance")]
        HardwareOrSoftwareHighPerformance,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MotionDetectorUpdateMode_HardwareOrSoftwareHighAccuracy")]
        HardwareOrSoftwareHighAccuracy,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MotionDetectorUpdateMode_Hardware")]
        Hardware,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MotionDetectorUpdateMode_SoftwareHighPerformance")]
        SoftwareHighPerformance,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MotionDetectorUpdateMode_SoftwareHighAccuracy")]
        SoftwareHighAccuracy
    }
}
