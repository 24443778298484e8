/*
 * Lists motion detector update modes with implicit values from None at 0 to SoftwareHighAccuracy
 * at 6. Each member carries a Display attribute whose Name is a key into the Shell Resources
 * class, so DisplayAttribute lookups return localized text rather than the member name.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Pages.MotionDetector
{
    public enum MotionDetectorUpdateMode
    {
        /// <summary>
        /// Because each key is written with nameof, renaming a resource property without updating
        /// the matching attribute here stops the build instead of failing at run time.
        /// </summary>
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.MotionDetectorUpdateMode_None))]
        None,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.MotionDetectorUpdateMode_Disabled))]
        Disabled,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.MotionDetectorUpdateMode_HardwareOrSoftwareHighPerformance))]
        HardwareOrSoftwareHighPerformance,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.MotionDetectorUpdateMode_HardwareOrSoftwareHighAccuracy))]
        HardwareOrSoftwareHighAccuracy,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.MotionDetectorUpdateMode_Hardware))]
        Hardware,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.MotionDetectorUpdateMode_SoftwareHighPerformance))]
        SoftwareHighPerformance,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.MotionDetectorUpdateMode_SoftwareHighAccuracy))]
        SoftwareHighAccuracy,
    }
}
