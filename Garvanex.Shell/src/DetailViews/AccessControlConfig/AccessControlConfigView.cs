/*
 * Registers the pages of an access control configuration dialog: details, definitions, items and
 * actions. Each ViewInfo pairs a page type with a caption, an icon, a factory for the page's view
 * model and a factory that builds the view around a given view model. The constructor ends by
 * giving the dialog its own view model.
 */
using System.Windows.Forms;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig
{
    /// <summary>
    /// The dialog of an access control configuration (the detail view its object kind opens).
    /// </summary>
    public class AccessControlConfigView : CsObjectView
    {
        public AccessControlConfigView()
        {
            Name = "AccessControlConfigView";

            // The details view is the only one wrapped in a ViewWrapper. The wrapper carries the
            // caption, and the inner view has its margin removed.
            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Resources.Caption_Details,
                ImageType = ImageType.Detail02012020,
                ViewGenerator = vm => new ViewWrapper { View = new AccessControlConfigDetailView { Margin = new Padding(0), ViewModel = vm }, Caption = Resources.Caption_Details },
                ViewModelGenerator = () => new AccessControlConfigDetailViewModel()
            });

            ViewInfos.Add(PageViewType.AccessControlDefinitions, new ViewInfo
            {
                Text = Resources.AccessControlConfigView_Definitions,
                ImageType = ImageType.SecurityActionParameter,
                ViewGenerator = vm => new DefinitionsPageView { Margin = new Padding(0), ViewModel = vm },
                ViewModelGenerator = () => new DefinitionsPageViewModel()
            });

            ViewInfos.Add(PageViewType.AccessControlItems, new ViewInfo
            {
                Text = Resources.Caption_Items,
                ImageType = ImageType.Security_32x32,
                ViewGenerator = vm => new AccessControlItemsPageView { Margin = new Padding(0), ViewModel = vm },
                ViewModelGenerator = () => new AccessControlItemsPageViewModel()
            });

            // This page reads the system's actions when it is first shown. The other pages'
            // factories give it no extra setup.
            ViewInfos.Add(PageViewType.AccessControlGallaherActions, new ViewInfo
            {
                Text = Resources.AccessControlConfigView_GallagherActions,
                ImageType = ImageType.Security_32x32,
                ViewGenerator = vm => new ActionsPageView { Margin = new Padding(0), ViewModel = vm },
                ViewModelGenerator = () => new ActionsPageViewModel()
            });

            // This is the dialog-level view model. Each page's own view model comes from its
            // generator.
            ViewModel = new AccessControlConfigViewModel();
        }
    }
}
