using System.Collections.Generic;

namespace Garvanex.Shell.Views
{
    /// <summary>
    /// Which text an editor takes placeholders for.
    /// </summary>
    public enum FieldMenuPopupType
    {
        /// <summary>
        /// Text sent or stored when an event fires: the placeholders of the event.
        /// </summary>
        EmailNotification,
    }

    public static partial class FieldMenu
    {
        /// <summary>
        /// The placeholders an editor of the kind offers, each shown as itself.
        /// </summary>
        public static ICollection<KeyValuePair<string, string>> GetFieldMap(FieldMenuPopupType type)
        {
            var fields = new List<string>();
            switch (type)
            {
                case FieldMenuPopupType.EmailNotification:
                    fields.AddRange(new[] { "{EVENT_TITLE}", "{SOURCE_TITLE}", "{EVENT_TIME}" });
                    break;
            }
            return fields.ConvertAll(x => new KeyValuePair<string, string>(x, x));
        }
    }
}
