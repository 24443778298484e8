using System;

namespace CentralServer
{
    /// <summary>
    /// The bounds a device reports for a numeric setting; the generic property editor
    /// (PropertyListViewModel) takes them as the Min and Max of a range property.
    /// </summary>
    [Serializable]
    public class Range<T>
    {
        public T Min { get; set; }
        public T Max { get; set; }
    }
}
