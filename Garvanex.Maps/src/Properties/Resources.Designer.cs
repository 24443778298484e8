namespace Garvanex.Maps.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strings of Properties/Resources.resx.
    /// </summary>
    public class Resources
    {
        private static ResourceManager _resourceManager;

        internal Resources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("Garvanex.Maps.Properties.Resources", typeof(Resources).Assembly);
                }
                return _resourceManager;
            }
        }

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Default title of a map item without a linked resource, like "Camera {0}"; {0} is its number.
        /// </summary>
        public static string Camera_DefaultTitle_Format => ResourceManager.GetString("Camera_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Door {0}"; {0} is its number.
        /// </summary>
        public static string Door_DefaultTitle_Format => ResourceManager.GetString("Door_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Map Link {0}"; {0} is its number.
        /// </summary>
        public static string MapLink_DefaultTitle_Format => ResourceManager.GetString("MapLink_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "User Button {0}"; {0} is its number.
        /// </summary>
        public static string UserButton_DefaultTitle_Format => ResourceManager.GetString("UserButton_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Shared Layout {0}"; {0} is its number.
        /// </summary>
        public static string SharedLayout_DefaultTitle_Format => ResourceManager.GetString("SharedLayout_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Indicator {0}"; {0} is its number.
        /// </summary>
        public static string Indicator_DefaultTitle_Format => ResourceManager.GetString("Indicator_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Webpage {0}"; {0} is its number.
        /// </summary>
        public static string Webpage_DefaultTitle_Format => ResourceManager.GetString("Webpage_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Data Channel {0}"; {0} is its number.
        /// </summary>
        public static string DataChannel_DefaultTitle_Format => ResourceManager.GetString("DataChannel_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Security Zone {0}"; {0} is its number.
        /// </summary>
        public static string SecurityZone_DefaultTitle_Format => ResourceManager.GetString("SecurityZone_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Security Output {0}"; {0} is its number.
        /// </summary>
        public static string SecurityOutput_DefaultTitle_Format => ResourceManager.GetString("SecurityOutput_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Security Partition {0}"; {0} is its number.
        /// </summary>
        public static string SecurityPartition_DefaultTitle_Format => ResourceManager.GetString("SecurityPartition_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Control Panel {0}"; {0} is its number.
        /// </summary>
        public static string ControlPanel_DefaultTitle_Format => ResourceManager.GetString("ControlPanel_DefaultTitle_Format", Culture);

        /// <summary>
        /// Default title of a map item without a linked resource, like "Item {0}"; {0} is its number.
        /// </summary>
        public static string Item_DefaultTitle_Format => ResourceManager.GetString("Item_DefaultTitle_Format", Culture);
    }
}
