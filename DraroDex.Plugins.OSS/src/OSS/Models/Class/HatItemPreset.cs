/*
 * Inherits FeaturePreset unchanged, giving hat presets their own type.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class HatItemPreset : FeaturePreset
    {

    }
}
