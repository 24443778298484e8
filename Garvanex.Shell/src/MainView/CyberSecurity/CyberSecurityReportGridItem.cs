namespace Garvanex.Shell.Views.MainView.CyberSecurity
{

    using CentralServer;

    using Garvanex.Data;
    using Garvanex.Shell.Helpers;
    using Garvanex.Shell.Views.TableViews;

    /// <summary>
    /// One report row pairing a single warning with the tree item it came from. Each column reads
    /// from the warning's related object when there is one, and otherwise falls back to the tree
    /// item's category text or to a placeholder.
    /// </summary>
    public class CyberSecurityReportGridItem : TableItem
    {

        private readonly CyberSecurityTreeItem _sourceItem;
        private readonly CyberSecurityWarning _warning;

        public CyberSecurityReportGridItem(CyberSecurityWarning warning, CyberSecurityTreeItem sourceItem)
        {
            _warning = warning;
            _sourceItem = sourceItem;
        }

        public string Source
        {
            // Without a related object, the category text becomes the source, so the row still has
            // a label.
            get { return _warning.RelatedObject?.GetDisplayTitle() ?? _sourceItem.Item.Category.Text; }
        }

        public string Category
        {
            get
            {
                // Returns null when Source already holds the category text, so the category is not
                // shown twice.
                if (_warning.RelatedObject == null) return null;
                return _sourceItem.Item.Category.Text;
            }
        }

        public string Problem
        {
            get { return _warning.Message; }
        }

        public string SourceHtml
        {
            // Falls back to the category text, then to an empty string, so this never returns
            // null.
            get { return _warning.RelatedObject?.GetDisplayString(Globals.CurrentSession.DataReader.Cache) ?? _sourceItem.Item.Category.Text ?? string.Empty; }
        }

        public ImageType ImageType
        {
            get { return _warning.RelatedObject?.GetImageType() ?? ImageType.Question; }
        }

        public int SourceType
        {
            get
            {
                // Rows without a related object get -1, and this value is the first sort key of
                // the report.
                return (int?)_warning.RelatedObject?.ObjectType ?? -1;
            }
        }
    }
}
