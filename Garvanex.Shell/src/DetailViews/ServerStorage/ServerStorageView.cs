/*
 * Hosts a server storage object in the shell. The constructor registers a single Details page and
 * then attaches a ServerStorageViewModel that loads and saves the object. The page's view and view
 * model are built later through the generator delegates.
 */
using BindingFoundation;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.ServerStorage
{
    public partial class ServerStorageView : CsObjectView
    {
        #region Constructors

        public ServerStorageView()
        {
            this.InitializeComponent();

            // The view generator receives the view model made by ViewModelGenerator and wraps a
            // detail view bound to it, with its caption.
            this.ViewInfos.Add(
                PageViewType.Details,
                new ViewInfo
                {
                    Text = Garvanex.Shell.Properties.Resources.ServerStorageView_Text,
                    ImageType = ImageType.NewServerStorage,
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new ServerStorageDetailView { ViewModel = vm },
                        Caption = Garvanex.Shell.Properties.Resources.ServerStorageView_Caption
                    },
                    ViewModelGenerator = () => new ServerStorageDetailViewModel()
                });

            this.ViewModel = new ServerStorageViewModel();
        }

        #endregion
    }
}
