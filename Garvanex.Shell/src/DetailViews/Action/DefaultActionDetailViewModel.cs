using CentralServer;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// The detail page every action type shares: the title and an optional target. As the page of
    /// a new action it has no type yet; the pages of the action types whose parameters the client
    /// does not edit are this page with their own type.
    /// </summary>
    public class DefaultActionDetailViewModel : ActionDetailViewModel
    {
        public DefaultActionDetailViewModel()
            : this(ActionTypes.None)
        {
        }

        protected DefaultActionDetailViewModel(ActionTypes actionType)
            : base(actionType, UseOption.Optional)
        {
        }

        protected override string GenerateTitle()
        {
            return string.Format(Resources.SendMailActionDetailViewModel_GenerateTitle_Format, GetTarget()?.Title, MyActionType.GetDisplayName());
        }
    }
}
