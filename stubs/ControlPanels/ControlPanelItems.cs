// Stand-in for the control-panel runtime's item types: the items a control panel can show (an access-control
// door, zone, partition or output of the server) and the values the runtime reports for them.
using System;

namespace ControlPanels.Managed
{
    /// <summary>
    /// Kind of a control-panel item.
    /// </summary>
    public enum ItemType
    {
        Door,
        Zone,
        Partition,
        Output,
    }

    /// <summary>
    /// What an item's value stands for: a state it reports or a command it takes.
    /// </summary>
    public enum ItemValueClass
    {
        State,
        Command,
    }

    /// <summary>
    /// An item the runtime offers, keyed by <see cref="Id"/>; <see cref="ResourceId"/> is the server object behind it.
    /// </summary>
    [Serializable]
    public class ControlPanelItem
    {
        public string Id { get; set; }

        public ItemType Type { get; set; }

        public ItemValueClass Class { get; set; }

        public string Title { get; set; }

        public int ResourceId { get; set; }

        public int ItemId { get; set; }
    }

    /// <summary>
    /// The last value the runtime reported for an item.
    /// </summary>
    [Serializable]
    public class ControlPanelItemValue
    {
        public string Value { get; set; }

        public DateTime Time { get; set; }
    }
}
