using System;
using System.Collections.Generic;

namespace Garvanex.Controls.NavBar.NavigationTree
{
    /// <summary>
    /// User layout of a navigation tree, kept in the settings: pinned items, item order and collapsed groups,
    /// each item or group known by the text of its value.
    /// </summary>
    [Serializable]
    public class NavigationTreeConfiguration
    {
        public List<string> PinnedItems { get; set; } = new List<string>();

        public List<string> ItemOrder { get; set; } = new List<string>();

        public List<string> CollapsedGroups { get; set; } = new List<string>();
    }
}
