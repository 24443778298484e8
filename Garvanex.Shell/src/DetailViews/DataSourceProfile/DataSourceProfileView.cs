/*
 * Declares the dialog of a data-source profile with two pages. The details page is built from the
 * generic default detail view typed to DataSourceProfile. The configuration page is backed by
 * DataSourceProfileConfigurationViewModel. Each ViewInfo pairs a factory for the page view with
 * one for its view model, and DataSourceProfileViewModel registers the same two page types.
 */
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile
{
    /// <summary>
    ///     The dialog of a data-source profile: its title and its configuration.
    /// </summary>
    public class DataSourceProfileView : CsObjectView
    {
        public DataSourceProfileView()
        {
            Name = "DataSourceProfileView";
            // The details page uses the shared generic view and view model, so it needs no
            // profile-specific code.
            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Resources.DataSourceProfileView_Details,
                ImageType = ImageType.DetailSection_32x32,
                ViewGenerator = vm => new ViewWrapper
                {
                    View = new DefaultDetailView<CentralServer.DataSourceProfile> { ViewModel = vm },
                    Caption = Resources.DataSourceProfileView_Details
                },
                ViewModelGenerator = () => new DefaultDetailPageViewModel<CentralServer.DataSourceProfile>()
            });
            // Each configuration page gets a new view model, and so its own sample and receive
            // loop.
            ViewInfos.Add(PageViewType.DataSourceProfileConfiguration, new ViewInfo
            {
                Text = Resources.DataSourceProfileView_Configuration,
                ImageType = ImageType.Settings,
                ViewGenerator = vm => new ViewWrapper
                {
                    View = new DataSourceProfileConfigurationPageView { ViewModel = vm },
                    Caption = Resources.DataSourceProfileView_Configuration
                },
                ViewModelGenerator = () => new DataSourceProfileConfigurationViewModel()
            });
            ViewModel = new DataSourceProfileViewModel();
        }
    }

    /// <summary>
    ///     A data-source profile with its details and configuration pages.
    /// </summary>
    public class DataSourceProfileViewModel : ResourceViewModel<CentralServer.DataSourceProfile>
    {
        public DataSourceProfileViewModel()
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DataSourceProfileConfiguration));
        }
    }
}
