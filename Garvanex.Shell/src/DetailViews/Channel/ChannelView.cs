using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Dialog of one device channel: its details page here, the other pages from
    /// <see cref="CsObjectView"/> as <see cref="ChannelViewModel"/> registers them.
    /// </summary>
    public class ChannelView : CsObjectView
    {
        public ChannelView()
        {
            Name = "ChannelView";
            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Properties.Resources.ChannelView_Details,
                ImageType = ImageType.Channel_32x32,
                ViewGenerator = x => new ViewWrapper
                {
                    View = new ChannelDetailView { ViewModel = x },
                    Caption = Properties.Resources.ChannelView_Details
                },
                ViewModelGenerator = () => new ChannelDetailViewModel()
            });
            ViewModel = new ChannelViewModel();
        }
    }
}
