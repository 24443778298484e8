/*
 * Provides the Shell's icons as static Bitmap properties in three square sizes: 16, 32 and 48
 * pixels. Each property has an expression body, so every read constructs a new Bitmap. Two reads
 * never return the same object, and each bitmap is the caller's to dispose, because Bitmap holds a
 * GDI+ handle.
 */
using System.Drawing;

namespace Garvanex.Shell
{
    /// <summary>
    ///     The Shell's icons. The artwork is not part of the repository: each icon is a blank (transparent)
    ///     placeholder of the size its name gives.
    /// </summary>
    public static class Images
    {
        /// <summary>
        /// Reading an icon for every row or paint allocates a new bitmap each time, so code that
        /// uses one repeatedly can read it once and keep it.
        /// </summary>
        public static Bitmap icon_16_add => new Bitmap(16, 16);
        public static Bitmap icon_16_channels => new Bitmap(16, 16);
        public static Bitmap icon_16_clone => new Bitmap(16, 16);
        public static Bitmap icon_16_data_source => new Bitmap(16, 16);
        public static Bitmap icon_16_delete => new Bitmap(16, 16);
        public static Bitmap icon_16_details => new Bitmap(16, 16);
        public static Bitmap icon_16_devices => new Bitmap(16, 16);
        public static Bitmap icon_16_folder_tree => new Bitmap(16, 16);
        public static Bitmap icon_16_motion_detector => new Bitmap(16, 16);
        public static Bitmap icon_16_organizations => new Bitmap(16, 16);
        public static Bitmap icon_16_refresh => new Bitmap(16, 16);
        public static Bitmap icon_16_replication_channel => new Bitmap(16, 16);
        public static Bitmap icon_16_search_active => new Bitmap(16, 16);
        public static Bitmap icon_16_server_connections => new Bitmap(16, 16);
        public static Bitmap icon_16_storage => new Bitmap(16, 16);
        public static Bitmap icon_16_table_settings => new Bitmap(16, 16);
        public static Bitmap icon_16_users => new Bitmap(16, 16);
        public static Bitmap icon_16_vca => new Bitmap(16, 16);
        public static Bitmap icon_16_yellow_alert => new Bitmap(16, 16);
        public static Bitmap icon_32_digital_certificate => new Bitmap(32, 32);
        public static Bitmap icon_32_forward => new Bitmap(32, 32);
        /// <summary>
        /// The forward icon comes as four separate properties, one per state; a button that swaps
        /// states gets a new bitmap on each read.
        /// </summary>
        public static Bitmap icon_32_forward_Press => new Bitmap(32, 32);
        public static Bitmap icon_32_forward_RollOver => new Bitmap(32, 32);
        public static Bitmap icon_32_forward_disabled => new Bitmap(32, 32);
        public static Bitmap icon_32_go_back => new Bitmap(32, 32);
        public static Bitmap icon_32_go_forward => new Bitmap(32, 32);
        /// <summary>
        /// The 48-pixel back set follows the same four-state pattern as the 32-pixel forward set.
        /// </summary>
        public static Bitmap icon_48_back => new Bitmap(48, 48);
        public static Bitmap icon_48_back_Press => new Bitmap(48, 48);
        public static Bitmap icon_48_back_RollOver => new Bitmap(48, 48);
        public static Bitmap icon_48_back_disabled => new Bitmap(48, 48);
    }
}
