/*
 * Turns nullable camera stream settings into display text, showing a shared default resource
 * string wherever a value is null.
 */
using System.Windows;
using Garvanex.Infrastructure.Tools.Formatters;
using Garvanex.Infrastructure.Utililities;
using VMSManagedDevices.Serialization.Data;
using Globals = Garvanex.Shell.Globals;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel;

public static class OnvifFormatters
{
    /// <summary>
    /// Shown for every null value, meaning the camera's own setting is kept.
    /// </summary>
    public static readonly string Default = Properties.Resources.Strings_Use_camera_setting;

    /// <summary>
    /// N0 drops decimals and groups thousands, e.g. 2048 becomes "2,048 kbps" in an English
    /// culture.
    /// </summary>
    public static readonly IFormatter BitrateFormatter = new DelegateFormatter<float?>(x =>
        !x.HasValue ? Default : $"{x:N0} kbps"
    );

    public static readonly IFormatter BitrateModeFormatter = new DelegateFormatter<BitrateMode?>(x =>
        !x.HasValue ? Default : x.Value.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)
    );

    public static readonly IFormatter EncodingFormatter = new DelegateFormatter<VideoEncoding?>(x =>
        !x.HasValue ? Default : x.Value.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)
    );

    /// <summary>
    /// Up to two decimals are kept, e.g. 12.5 gives "12.5 fps" and 25 gives "25 fps".
    /// </summary>
    public static readonly IFormatter FramerateFormatter = new DelegateFormatter<float?>(x =>
        !x.HasValue ? Default : $"{x:0.##} fps"
    );

    public static readonly IFormatter GovLengthFormatter = new DelegateFormatter<float?>(x =>
        !x.HasValue ? Default : $"{x:0.##}"
    );

    /// <summary>
    /// The value is scaled by ten and rounded, e.g. 0.5 gives "5".
    /// </summary>
    public static readonly IFormatter QualityFormatter = new DelegateFormatter<float?>(x =>
        x.HasValue ? $"{x * 10:N0}" : Default
    );

    /// <summary>
    /// Width and height go into a Size that the global resolution formatter renders.
    /// </summary>
    public static readonly IFormatter ResolutionFormatter = new DelegateFormatter<Resolution?>(x =>
        x.HasValue ? new Size(x.Value.Width, x.Value.Height).FormatWith(Globals.Formatters.ResolutionFormatter) : Default
    );

    private static readonly string DefaultKnown = Properties.Resources.Strings_Use_camera_setting_format;
}
