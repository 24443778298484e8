using DraroDex.Plugins.OSS.Models.Class;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Classes
{
    /// <summary>
    /// One saved filter of the past-event (alarm) search: its name, the date range and cameras
    /// when they are included ("yes"), and the choice of every alarm section.
    /// </summary>
    public class AlarmPresetData
    {
        public string PresetID { get; set; }
        public string PresetName { get; set; }
        public bool LatestSearchCondition { get; set; }
        public string IncludeDatetime { get; set; }
        public string IncludeCamera { get; set; }
        public DatetimeItemPreset DateTimeAlarmPreset { get; set; } = new DatetimeItemPreset();
        public List<CameraItemSelectPreset> CameraAlarmSelectPreset { get; set; } = new List<CameraItemSelectPreset>();
        public FaceAlarmItemPreset FaceAlarmPreset { get; set; } = new FaceAlarmItemPreset();
        public PeopleAlarmItemPreset PeopleAlarmPreset { get; set; } = new PeopleAlarmItemPreset();
        public VehicleAlarmItemPreset VehicleAlarmPreset { get; set; } = new VehicleAlarmItemPreset();
        public LPRAlarmItemPreset LPRAlarmPreset { get; set; } = new LPRAlarmItemPreset();
        public OCRAlarmItemPreset OCRAlarmPreset { get; set; } = new OCRAlarmItemPreset();
        public ContainerAlarmItemPreset ContainerAlarmPreset { get; set; } = new ContainerAlarmItemPreset();
        public SoundAlarmItemPreset SoundAlarmPreset { get; set; } = new SoundAlarmItemPreset();
        public CustomAlarmItemPreset CustomAlarmPreset { get; set; } = new CustomAlarmItemPreset();
        public AIVMDAlarmItemPreset AIVMDAlarmPreset { get; set; } = new AIVMDAlarmItemPreset();
        public AIVMDAlarmItemPreset AnomalyAlarmPreset { get; set; } = new AIVMDAlarmItemPreset();
        public AIVMDAlarmItemPreset OccupancyAlarmPreset { get; set; } = new AIVMDAlarmItemPreset();
        public VCAAlarmItemPreset VCAAlarmPreset { get; set; } = new VCAAlarmItemPreset();
    }

    /// <summary>The saved alarm-search presets of one user.</summary>
    public class AlarmPresetSetting
    {
        public string Username { get; set; }
        public List<AlarmPresetData> PresetData { get; set; } = new List<AlarmPresetData>();
    }

    /// <summary>What every alarm section saves: whether the section is shown and switched on.</summary>
    public class AlarmItemPresetBase
    {
        public bool IsFilterControlVisible { get; set; }
        public bool IsFilterControlTurnOn { get; set; }
    }

    /// <summary>Face section: a registered face (watchlist entry) or face categories.</summary>
    public class FaceAlarmItemPreset : AlarmItemPresetBase
    {
        public string MatchingListID { get; set; }
        public string Base64Watchlist { get; set; }
        public List<string> Categories { get; set; } = new List<string>();
    }

    /// <summary>Sections filtered by matching-list ids.</summary>
    public class MatchingListAlarmItemPreset : AlarmItemPresetBase
    {
        public List<string> MatchingListID { get; set; } = new List<string>();
    }

    public class PeopleAlarmItemPreset : MatchingListAlarmItemPreset { }

    public class VehicleAlarmItemPreset : MatchingListAlarmItemPreset { }

    public class LPRAlarmItemPreset : MatchingListAlarmItemPreset { }

    public class OCRAlarmItemPreset : MatchingListAlarmItemPreset { }

    public class ContainerAlarmItemPreset : MatchingListAlarmItemPreset { }

    /// <summary>Sections filtered by alarm types.</summary>
    public class AlarmTypeAlarmItemPreset : AlarmItemPresetBase
    {
        public List<string> AlarmType { get; set; } = new List<string>();
    }

    public class SoundAlarmItemPreset : AlarmTypeAlarmItemPreset { }

    public class CustomAlarmItemPreset : AlarmTypeAlarmItemPreset { }

    public class AIVMDAlarmItemPreset : AlarmTypeAlarmItemPreset { }

    /// <summary>VCA section: the chosen VCA events.</summary>
    public class VCAAlarmItemPreset : AlarmItemPresetBase
    {
        public List<AlarmVCAItemPreset> AlarmType { get; set; } = new List<AlarmVCAItemPreset>();
    }

    /// <summary>A VCA event as saved in a preset: the camera model and the event's identity.</summary>
    public class AlarmVCAItemPreset
    {
        public string CameraModel { get; set; }
        public string VCAIdentifer { get; set; }
        public string VCAName { get; set; }
        public string VCAType { get; set; }
    }
}
