/*
 * Holds two pickers that refresh the server's cache for one object kind and then show a selection
 * dialog limited to one server. The server storage picker builds its own list and view model and
 * writes back only the chosen id. The data source picker hands a filter and an optional "none"
 * entry to SelectAddableResource.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Picks a storage of the context's server; <paramref name="isNewAvailable"/> also lets the
        /// user create, edit and delete storages there, <paramref name="allowNone"/> puts a "none"
        /// entry (id 0) first. The id is written back only when a storage is chosen.
        /// </summary>
        public static bool SelectServerStorageId(ref int id, ResourceContext context, bool isNewAvailable = false, bool allowNone = false)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.ServerStorage });
            // With no context or no server, serverId is 0, so only storages whose ServerId is 0
            // are listed.
            var serverId = context?.Server?.Id ?? 0;
            // The "none" entry is created once, so every call of GetStorages returns the same
            // object for it.
            var none = new DefaultServerStorage { Id = 0, ServerId = serverId, IsDefault = true, Title = Resources.None };
            // Each call reads the cache again, so whoever calls this delegate gets the storages as
            // they are now.
            IEnumerable<ServerStorage> GetStorages()
            {
                var storages = Globals.CurrentSession.DataReader.GetCache<ServerStorage>().Values
                    .Where(x => x.ServerId == serverId)
                    .OrderBy(x => x.Title);
                return allowNone ? new ServerStorage[] { none }.Concat(storages) : storages;
            }

            // A ref parameter cannot be used inside a lambda, so the id is copied first.
            var current = id;
            var viewModel = new EditableCsObjectSelectorViewModel<ServerStorage>(isNewAvailable, GetStorages, new[] { CSObjectTypes.ServerStorage })
            {
                Caption = Resources.Utils_SelectServerStorage_Caption,
                Context = context
            };
            // If no item has this id, nothing is preselected. An id of 0 matches only when
            // allowNone put the "none" entry in the list.
            viewModel.Current = viewModel.Items.FirstOrDefault(x => x.Id == current);

            using (var view = new ViewWrapper
            {
                View = new ServerStorageSelectorView { ViewModel = viewModel, TableCaption = Resources.Utils_SelectServerStorage_TableCaption },
                ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.ResourceManagement
            })
            {
                // On cancel, or when no row is current, id keeps its old value.
                if (!DialogUtils.ShowDialogView(view).IsSuccess || viewModel.Current == null)
                {
                    return false;
                }

                id = viewModel.Current.Id;
                return true;
            }
        }

        /// <summary>
        /// Picks a data source of the server <paramref name="serverId"/>; <paramref name="allowNone"/>
        /// puts a "none" entry (id 0) first.
        /// </summary>
        public static bool SelectDataSource(ref IResource resource, bool isNewAvailable, bool allowNone, int serverId)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.DataSource });
            // The filter keeps only data sources whose ParentId is serverId. Without allowNone,
            // the default entry passed is null.
            return SelectAddableResource(ref resource,
                Resources.Utils_SelectDataSource_Caption, Resources.Utils_SelectDataSource_TableCaption,
                (IResource x) => x is Resource r && r.Type == ResourceType.DataSource && r.ParentId == serverId,
                allowNone ? new DefaultResource(CSObjectTypes.DataSource, ResourceType.DataSource, Resources.None) : null,
                new List<ResourceType> { ResourceType.DataSource }, isNewAvailable, null);
        }
    }
}
