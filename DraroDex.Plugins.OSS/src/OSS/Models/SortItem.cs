using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Models
{
    /// <summary>One choice of the result sort (newest, oldest, relevance, similarity).</summary>
    public class SortItem
    {
        public string SortText { get; set; }
        public Constants.SortType SortType { get; set; }
    }
}
