namespace Garvanex.Shell.Views.DetailViews.SharedChannel
{
    using System.Linq;
    using CentralServer;
    using Garvanex.Controls;
    using Garvanex.Controls.NavBar;
    using Garvanex.Data;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Views;

    /// <summary>
    /// Pages of the shared-channel dialog: the details page. Load hands the shared channel to the
    /// page; Apply writes the page into a copy of it and sends that to the server in one request.
    /// </summary>
    public class SharedChannelViewModel : MultiPageViewModel
    {
        public SharedChannelViewModel(SharedChannel resource)
        {
            Resource = resource;

            Groups.Add(new NavBarGroup
            {
                ImageType = ImageType.Details,
                Text = Properties.Resources.Caption_Details
            });
            Items.Add(new NavBarItem
            {
                Text = Properties.Resources.Caption_Details,
                ImageType = ImageType.Details,
                Group = Groups[0],
                Value = 0
            });
            Details = new SharedChannelDetailViewModel(this) { NavBarItem = Items[0] };
            Pages.Add(Details);
            RegisterSubModel(nameof(Details), Details);
        }

        /// <summary>
        /// The shared channel as last loaded or saved; a negative id until the server created it.
        /// </summary>
        public SharedChannel Resource { get; private set; }

        public SharedChannelDetailViewModel Details { get; }

        public override void Load()
        {
            // The page keeps the object first; its own Load then reads the fields from it.
            Details.Load(Resource, null);
            base.Load();
        }

        public override bool Apply()
        {
            if (!base.Apply())
                return false;

            var isNew = Resource.IsNew();
            var resource = Resource.CloneEx();
            var request = new UpdateRequest();
            Details.Save(resource, request);
            request.UpdateRequestObjects.Insert(0, resource.ToUpdateRequestObject());

            var result = Globals.CurrentSession.DataManager.UpdateObjects(request, DatabaseType.Config);
            if (result.ErrorCode != UpdateResult.ResultCode.NoError)
            {
                DialogUtils.ShowError(CSException.GetErrorMessage(result.ErrorCode), result.ErrorMsg);
                return false;
            }

            if (isNew && result.Map.TryGetValue(resource.Id, out var id))
                resource.Id = id;

            Resource = resource;
            return true;
        }
    }
}
