using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvanex.Shell.Data.VideoAnalytics;

internal static class VideoAnalyticsCloneExtensions
{
    /// <summary>
    /// A copy sharing nothing with the original, made by a JSON round trip (the form the
    /// configuration is stored in).
    /// </summary>
    public static VcaConfiguration DeepClone(this VcaConfiguration configuration)
    {
        return JsonConvert.DeserializeObject<VcaConfiguration>(JsonConvert.SerializeObject(configuration));
    }

    /// <summary>
    /// A copy sharing nothing with the original, made by a JSON round trip.
    /// </summary>
    public static ZoneCounterConfig DeepClone(this ZoneCounterConfig configuration)
    {
        return JsonConvert.DeserializeObject<ZoneCounterConfig>(JsonConvert.SerializeObject(configuration));
    }

    /// <summary>
    /// Adds the entry unless the key is present; false when it was.
    /// </summary>
    public static bool TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        if (dictionary.ContainsKey(key))
        {
            return false;
        }
        dictionary.Add(key, value);
        return true;
    }
}
