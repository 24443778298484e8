using System;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>
    /// A group of the recording-search result list: the thumbnails shot at one time (or, when
    /// sorted by relevance, all in one group with DateItem = DateTime.MinValue).
    /// </summary>
    public class ThumbnailSearchItem
    {
        public DateTime DateItem { get; set; }

        public ObservableCollection<BaseThumbnail> ListThumbnail { get; set; } = new ObservableCollection<BaseThumbnail>();
    }
}
