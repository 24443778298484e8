using System;
using System.Collections.Generic;
using System.Drawing;

namespace Garvanex.Controls
{
    /// <summary>
    /// Shared look of the administration client: icon stores, colours and comparers.
    /// </summary>
    public static partial class UiGlobals
    {
        public static readonly ImageStore ImageStore16 = new ImageStore(16);

        public static readonly ImageStore ImageStore32 = new ImageStore(32);

        /// <summary>
        /// Images loaded by name (user icons, control-panel icons), filled by whoever loads them.
        /// </summary>
        public static readonly Dictionary<string, Image> BitmapCache = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        public static Color DisabledTextColor = SystemColors.GrayText;

        public static Color HeaderBackColor = Color.FromArgb(45, 45, 48);

        public static Color HeaderForeColor = Color.WhiteSmoke;

        public static Color FooterBackColor = Color.FromArgb(240, 240, 240);

        public static class Comparers
        {
            /// <summary>
            /// Culture-aware, case-insensitive text order used by grid columns.
            /// </summary>
            public static readonly IComparer<string> DefaultStringComparer = StringComparer.CurrentCultureIgnoreCase;
        }
    }
}
