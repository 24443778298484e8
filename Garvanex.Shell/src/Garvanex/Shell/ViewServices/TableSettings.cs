/*
 * GetLayout returns the stored layout for an id, or creates and adds one, so changes a caller
 * makes to the returned layout are kept in Layouts.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Shell.ViewServices
{
    /// <summary>
    ///     The saved column layouts of the table views, one per table id.
    /// </summary>
    public class TableSettings : SettingsSection
    {
        public List<TableLayout> Layouts { get; set; } = new List<TableLayout>();

        public TableLayout GetLayout(string id)
        {
            // Ids are compared with ordinal, case-sensitive equality, and if two entries share an
            // id the first one wins.
            var layout = Layouts.FirstOrDefault(x => x.Id == id);
            if (layout == null)
            {
                layout = new TableLayout { Id = id };
                Layouts.Add(layout);
            }

            return layout;
        }
    }

    public class TableLayout
    {
        public string Id { get; set; }

        public List<string> HiddenColumns { get; set; } = new List<string>();
    }
}
