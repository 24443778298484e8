using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// The warning shown when a free-text search is refused because its matching or excluding
    /// prompt is not valid (empty or too long).
    /// </summary>
    public class SearchFreeTextWarningWindow : MessageBoxView
    {
        public SearchFreeTextWarningWindow()
            : base(Properties.Resources.FreeTextMatchingInvalidMessages, Properties.Resources.DisplayTextFreeTextSearch, Constants.MessageLayoutType.OKLayout)
        {
        }
    }
}
