using System.Collections.Generic;

namespace DraroDex.Plugins.OSS
{
    /// <summary>
    /// Fixed lookup tables of the plug-in: UI languages, the countries whose plates carry a
    /// state (their state lists are embedded under Common/Data/States), and the alarm names the
    /// AI server reports for the LPR, OCR and container applications.
    /// </summary>
    public static class AppConstant
    {
        /// <summary>
        /// Culture of each user language setting. 1 means "as Windows" and is handled by the
        /// caller; 6 (English) is the fallback.
        /// </summary>
        public static readonly Dictionary<int, string> Language = new Dictionary<int, string>
        {
            { 2, "ja-JP" },
            { 3, "zh-TW" },
            { 4, "zh-CN" },
            { 5, "ko-KR" },
            { 6, "en-US" },
            { 7, "vi-VN" },
            { 8, "th-TH" },
        };

        /// <summary>Country codes (lower case) with a state list.</summary>
        public static readonly List<string> CountryCodeSupport = new List<string> { "us", "au", "th", "de", "eg", "kz", "ae" };

        /// <summary>Country names (lower case) with a state list, in the order of CountryCodeSupport.</summary>
        public static readonly List<string> CountryNameSupport = new List<string>
        {
            "united states", "australia", "thailand", "germany", "egypt", "kazakhstan", "united arab emirates"
        };

        /// <summary>Alarm names (lower case) of the LPR application.</summary>
        public static readonly List<string> LPRAlarmNames = new List<string>
        {
            "license plate detection",
            "registered license plate detection",
            "unregistered license plate detection",
            "registered advanced vehicle detection"
        };

        /// <summary>Alarm names (lower case) of the OCR (code) application.</summary>
        public static readonly List<string> OCRAlarmNames = new List<string>
        {
            "code detection",
            "registered code detection",
            "unregistered code detection"
        };

        /// <summary>Alarm names (lower case) of the container application.</summary>
        public static readonly List<string> ContainerAlarmNames = new List<string>
        {
            "container detection",
            "registered container detection",
            "unregistered container detection",
            "registered advanced container detection"
        };
    }
}
