using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Grid selector of lookup entries (for example the action or event types), listed by their
    /// display text.
    /// </summary>
    public class LookupEntrySelectorView : GridSelectorViewBase<ILookupEntry>
    {
        public LookupEntrySelectorView()
        {
            GridViewBinder.AddColumn(c => c.NewTextColumn<ILookupEntry, string>(Garvanex.Shell.Properties.Resources.TitleColumn_Caption, 300, x => x.DisplayText));
        }
    }
}
