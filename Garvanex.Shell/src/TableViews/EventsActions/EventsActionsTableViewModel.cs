using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.TableViews.EventsActions
{
    /// <summary>
    /// A table of the Events/Actions category: the objects of one kind, ordered by type and title,
    /// with the rule configurator of the server the client is logged in to.
    /// </summary>
    public abstract class EventsActionsTableViewModel<T> : ConfigurationResourceTableViewModel<T> where T : ResourceTableItem
    {
        protected EventsActionsTableViewModel(bool isFolderFilterSupported = false)
            : base(isFolderFilterSupported, true)
        {
            Actions.Add(new UserAction(() => Utils.OpenRuleConfigurator(Globals.CurrentSession.Server.Id))
            {
                Text = Resources.EventsActionsTableViewModel_Actions_RuleConfigurator_Text,
                ActionType = UserActionType.Other
            });
        }

        /// <summary>
        /// The rows: one per object of the kind the server holds.
        /// </summary>
        protected async Task<GetDataResponse> GetResourceData<TObject>(CSObjectTypes objectType, Func<TObject, T> createItem, CancellationToken cancellationToken)
            where TObject : ICSObject
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { objectType, CSObjectTypes.ObjectList }, cancellationToken);
            if (data == null)
                return default;

            return new GetDataResponse(data.GetReadOnlyEntityMap<TObject>().Select(x => createItem(x.Value)).OrderBy(x => x.ItemType).ThenBy(x => x.Title).ToList());
        }
    }
}
