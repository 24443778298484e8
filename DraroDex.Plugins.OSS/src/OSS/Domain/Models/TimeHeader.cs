using System;
using System.Windows;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>
    /// One column header of the timeline view. Headers of results with the same time (to the
    /// second) are merged by Utilities.GroupTimeBySameTime through StringDate.
    /// </summary>
    public class TimeHeader
    {
        public int Id { get; set; }

        public DateTime DateItem { get; set; }

        public string Header { get; set; }

        public Thickness ItemMargin { get; set; }

        public double ItemWidth { get; set; }

        /// <summary>The header's time to the second, the key of the merge.</summary>
        public string StringDate => DateItem.ToString("yyyy/MM/dd HH:mm:ss");
    }
}
