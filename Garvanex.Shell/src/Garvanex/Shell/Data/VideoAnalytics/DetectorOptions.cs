/*
 * Settable description of a detector: its classes, name, title and type, the minimum, maximum and
 * default of the object loss timeout and speed threshold, its required and supported requirements,
 * and its option groups.
 */
using System;
using System.Collections.Generic;

#nullable disable
namespace Garvanex.Shell.Data.VideoAnalytics
{
  internal class DetectorOptions : ICloneable
  {
    /// <summary>
    /// A new instance counts as supported until IsSupported is set to false.
    /// </summary>
    public DetectorOptions() => this.IsSupported = true;

    public Dictionary<string, string> Classes { get; set; }

    public string DetectorName { get; set; }

    public string DetectorTitle { get; set; }

    public string DetectorType { get; set; }

    public int EngineFlag { get; set; }

    public bool IsSupported { get; set; }

    public int ObjectLossTimeoutDefault { get; set; }

    public int ObjectLossTimeoutMax { get; set; }

    public int ObjectLossTimeoutMin { get; set; }

    public int ObjectSpeedThresholdDefault { get; set; }

    public int ObjectSpeedThresholdMax { get; set; }

    public int ObjectSpeedThresholdMin { get; set; }

    public DetectorRequirements Required { get; set; }

    public DetectorRequirements Supported { get; set; }

    public Options[] Options { get; set; }

    public int Legacy { get; set; }

    public int Priority { get; set; }

    object ICloneable.Clone() => (object) this.Clone();

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the Classes dictionary and the Options array are
    /// shared with the original, and changing them through the clone also changes the original.
    /// </summary>
    public DetectorOptions Clone() => (DetectorOptions) this.MemberwiseClone();
  }
}
