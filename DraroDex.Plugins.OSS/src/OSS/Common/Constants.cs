/*
 * Holds compile-time values shared across the plug-in: age-range bounds as text, the enums that
 * name UI states, search categories, feature kinds and detector labels, and small static classes
 * of int constants. Several int constants are derived from AttributeType or
 * NetworkCommunicationModeValue, so those two types fix the numbers that other members carry. Most
 * enums take the default C# numbering from zero, so the order of their members sets each numeric
 * value.
 */
namespace DraroDex.Plugins.OSS.Common
{
    /// <summary>
    /// The plug-in's shared constants and enums. Callers reach it as Constants.X or, through
    /// "using static", by the bare enum names.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A string rather than a char, so it fits wherever a string argument is expected, for
        /// example string.Join(Constants.StringHyphenCharacter, parts).
        /// </summary>
        public const string StringHyphenCharacter = "-";

        // Age range bounds offered by the age filters (the last one is open-ended).
        public const string AgeNine = "9";
        /// <summary>
        /// The bounds are decimal text; AgeTwenty and AgeTwentyNine, for example, bound 20 to 29.
        /// AgeHundredPlus carries a plus sign, so int.Parse on it throws a FormatException, while
        /// every other bound parses.
        /// </summary>
        public const string AgeTen = "10";
        public const string AgeNineteen = "19";
        public const string AgeTwenty = "20";
        public const string AgeTwentyNine = "29";
        public const string AgeThirty = "30";
        public const string AgeThirtyNine = "39";
        public const string AgeFourty = "40";
        public const string AgeFortyNine = "49";
        public const string AgeFifty = "50";
        public const string AgeFiftyNine = "59";
        public const string AgeSixty = "60";
        public const string AgeSixtyNine = "69";
        public const string AgeSeventy = "70";
        public const string AgeSeventyNine = "79";
        public const string AgeEighty = "80";
        public const string AgeEightyNine = "89";
        public const string AgeNinety = "90";
        public const string AgeNinetyNine = "99";
        public const string AgeHundredPlus = "100+";

        /// <summary>
        /// None is member 0, so default(SystemType) and an unset field of this type both read as
        /// None.
        /// </summary>
        public enum SystemType
        {
            None, People, Face, Vehicle, LPR, Genesis, Container, Occupancy, Anomaly, Custom, Sound,
            Aivmd, VCA, OtherLabel, ObjectType, AccessControl, Other
        }

        public enum MessageLayoutType { OkOnly, Ok, OKLayout, YesNo, YesNoLayout, OkCancelButton, Information }

        public enum MessageConfirmAction { None, OK, Yes, No, Close }

        public enum MessageAlignment { Left, Center, Right }

        public enum MessageFontWeight { Thin, Normal, SemiBold, Bold }

        public enum FeatureCategory
        {
            Gender, Age, Hair, Hat, Top, Bottom, Bag, Shoes, Sunglasses, FaceMask, Beard, PeopleFeature,
            LPRType, LPRColor, LPRBrand, LPRModel, Country, State, Group, OtherType, OwnerCountry,
            OwnerCity, OwnerCompany, SizeCode, VehicleType, VehicleColor
        }

        /// <summary>
        /// The members are lowercase, so ToString() gives lowercase text such as "navy". Gold and
        /// golden, and purple and violet, are separate members with separate values.
        /// </summary>
        public enum ColorValue
        {
            black, white, gray, red, orange, yellow, green, blue, navy, purple, violet, pink, brown,
            beige, gold, golden, aqua
        }

        /// <summary>
        /// Unknown is 0, so an unset GenderValue reads as Unknown rather than Male.
        /// </summary>
        public enum GenderValue { Unknown, Male, Female }

        public enum ObjectType { None, Button, MenuItem, Border, Grid, Image }

        /// <summary>
        /// This enum shares most names with FilterSearchItemRange but not their numbers: here None
        /// is 0 and DatetimeSearch is 1, while there DatetimeSearch is 0. Casting between the two
        /// shifts every value, so map them by name instead, for example
        /// Enum.Parse(typeof(FilterSearchItemRange), item.ToString()), which throws for None and
        /// InterestArea.
        /// </summary>
        public enum FilterSearchItemType
        {
            None, DatetimeSearch, CameraSearch, PeopleSearch, VehicleSearch, FaceSearch, LPRSearch,
            InterestArea, OCREvent, ContainerEvent, SoundAlarmEvent, AIVMDAlarmEvent, CustomAlarmEvent,
            OccupancyEvent, VCAEvent
        }

        /// <summary>
        /// Has no None or InterestArea and adds OtherAlarmEvent at the end, as 13.
        /// </summary>
        public enum FilterSearchItemRange
        {
            DatetimeSearch, CameraSearch, PeopleSearch, VehicleSearch, FaceSearch, LPRSearch, OCREvent,
            ContainerEvent, SoundAlarmEvent, AIVMDAlarmEvent, CustomAlarmEvent, OccupancyEvent, VCAEvent,
            OtherAlarmEvent
        }

        public enum FilterBorderThicknessStyle { Bottom, Right, Both }

        public enum PluginWorkspaceType
        {
            RecordingSearch, EventMonitor, PeopleLibrary, VehicleLibrary, PeopleAuditTrial,
            VehicleAuditTrial, PhotoGalleryPanelView, OCRWatchlistMenu, LPRWatchlistMenu
        }

        public enum SortType { Ascending, Descending, Relevance, Similarity }

        public enum ModifiedType { None, AddNew, Edit }

        public enum ModeDisplayType { List, TimeLine }

        public enum EventMonitorTabSelected { PastEventTab }

        public enum MapItemTypes { CamSelectPane, PlaybackPane, PeopleWatchlistPane }

        public enum FacilityMapItemTypes { Camera, Button }

        public enum MapItemSizeCategory { Small, Normal, Large }

        public enum FeatureItemType { Style, Color, HatCapHat }

        public enum PermissionWatchlistType
        {
            FaceWatchlist, PeopleWatchlist, VehicleWatchlist, LPRWatchlist, OCRWatchList, ContainerWatchlist
        }

        public enum ConfigSource { UserRegistry, MachineRegistry, XMLConfig }

        public enum ControlParmeterType { PeopleWatchlist, LPRWatchlist }

        /// <summary>Class index of the local detector's labels.</summary>
        public enum DetectedLabel { Face, People, TwoWheel, FourWheel }

        public enum ColorImageOnlyParameter { color }

        /// <summary>Type of an attribute-setting item (DraroDexAttributeSetting.xml).</summary>
        public enum AttributeType { Body, People, Vehicle, LPR, Face }

        /// <summary>
        /// AttributeType numbers Body 0, People 1, Vehicle 2, LPR 3 and Face 4, so People here is 1
        /// and Vehicle is 2. The constant classes below copy the same numbers, so reordering
        /// AttributeType changes all of them.
        /// </summary>
        public enum AttributeSetting { People = (int)AttributeType.People, Vehicle = (int)AttributeType.Vehicle }

        /// <summary>
        /// Holds the same numbers as AttributeSetting, but as int constants that work as case
        /// labels against an int without a cast.
        /// </summary>
        public static class AttributeSettingType
        {
            public const int People = (int)AttributeType.People;
            public const int Vehicle = (int)AttributeType.Vehicle;
        }

        /// <summary>Face attributes (gender, age) are stored with the Body type.</summary>
        public static class PropertyType
        {
            /// <summary>
            /// Equals 0, the value of AttributeType.Body.
            /// </summary>
            public const int Boolean = (int)AttributeType.Body;
        }

        /// <summary>Clothing (top, bottom) is stored with the People type.</summary>
        public static class AISettingAttributeType
        {
            /// <summary>
            /// Equals 1, the value of AttributeType.People.
            /// </summary>
            public const int Clothing = (int)AttributeType.People;
        }

        /// <summary>Which kind of application data the AI server sent for the LPR filter.</summary>
        public enum LPRDataType { Brand, Model }

        /// <summary>
        /// Explicit values pin each tab's number, so reordering the members leaves those numbers
        /// unchanged; Filter is 4 here but 0 in SelectedTabVehicleSearch.
        /// </summary>
        public enum SelectedTabPeopleSearch { PeopleAttribute = 0, PeoplePhoto = 1, FreeText = 2, Face = 3, Filter = 4 }

        public enum SelectedTabVehicleSearch { Filter = 0, FreeText = 1 }

        /// <summary>Grid of the region-of-interest image, given by its aspect ratio.</summary>
        public enum ImageCaptureMode { Ratio4x3, Ratio16x9 }

        /// <summary>
        /// Numbering starts at zero, so Area1 is 0 and Area4 is 3.
        /// </summary>
        public enum AreaIndex { Area1, Area2, Area3, Area4 }

        public enum SliderFormatMode { RecordingPanel, CameraPanel }

        public enum VCRedistInstallMode { None, x86, x64, Both }

        public enum ServerType { AIServer, Camera }

        public enum CameraCSVLprInsertColumns { LicensePlate, FirstName, LastName, CountryState, Year }

        /// <summary>
        /// Values of the NetworkCommunicationMode setting: 1 = the plug-in calls the AI server
        /// itself, 2 = requests are relayed through the host. The relay value is spelled
        /// several ways by callers; all of them mean 2.
        /// </summary>
        public static class NetworkCommunicationModeValue
        {
            /// <summary>
            /// These are const, so their values are copied into every calling assembly when it
            /// compiles; changing one means rebuilding those callers too.
            /// </summary>
            public const int IPv4 = 1;
            public const int IPv6 = 2;
        }

        /// <summary>
        /// Every member of this class and of the four classes after it equals IPv6, which is 2, so
        /// testing a setting against any of them tests the same number.
        /// </summary>
        public static class NetworkCommunicationMode
        {
            public const int APISpecific = NetworkCommunicationModeValue.IPv6;
            public const int DirectCommunication = NetworkCommunicationModeValue.IPv6;
            public const int Multiple = NetworkCommunicationModeValue.IPv6;
            public const int Proxy = NetworkCommunicationModeValue.IPv6;
            public const int Server = NetworkCommunicationModeValue.IPv6;
        }

        public static class ECommunicationMode
        {
            public const int Pubsub = NetworkCommunicationModeValue.IPv6;
        }

        public static class MessageServiceMode
        {
            public const int RabbitMQ = NetworkCommunicationModeValue.IPv6;
        }

        public static class NetwordCommunicationMode
        {
            public const int Plugin = NetworkCommunicationModeValue.IPv6;
        }

        public static class SDK_Net_Comm_Mode
        {
            public const int MESSAGE_QUEUE = NetworkCommunicationModeValue.IPv6;
        }
    }
}
