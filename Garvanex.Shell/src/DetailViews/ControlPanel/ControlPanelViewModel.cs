/*
 * Manages a control panel resource, registering a details page and an items page. After the
 * resource loads, it starts a background loop that polls the control panel admin service for
 * changed item values and merges them into a shared dictionary. The loop runs until the view
 * model's cancellation token is cancelled. Applying changes first lets the items page veto the
 * apply, and newly created resources are bound to the built-in central server id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CentralServer;
using ControlPanels;
using ControlPanels.Managed;
using Garvanex.D2D;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Helpers;
using Garvanex.Views;
using Newtonsoft.Json;

namespace Garvanex.Shell.Views.DetailViews.ControlPanel
{
    public class ControlPanelViewModel : ResourceViewModel<CentralServer.ControlPanel>
    {
        /// <summary>
        /// Replaced with a new dictionary on each update and never changed in place, so a reader
        /// holding the old reference keeps a consistent snapshot.
        /// </summary>
        private volatile Dictionary<string, ControlPanelItemValue> _controlPanelItemValues = new Dictionary<string, ControlPanelItemValue>();

        public ControlPanelViewModel()
            : base(DatabaseType.Single)
        {

            this.PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            this.PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ControlPanelItems2));
        }

        public Dictionary<string, ControlPanelItemValue> ControlPanelItemValues => _controlPanelItemValues;

        protected override bool ApplyChanges()
        {
            // The items page may not have been created yet; in that case the veto check is skipped
            // and the base apply runs directly.
            var controlPanelItemsPageViewModel = PageViewModelInfos[PageViewType.ControlPanelItems2].ViewModel as ControlPanelItemsPageViewModel2;
            if (controlPanelItemsPageViewModel != null && !controlPanelItemsPageViewModel.ControlPanelControlViewModel.BeforeApply())
                return false;
            return base.ApplyChanges();
        }

        protected override void Load(CentralServer.ControlPanel resource, ObjectResult response)
        {
            base.Load(resource, response);
            TaskHelpers.SwallowCancellation(LoadControlPanelItemValues(CancellationToken), CancellationToken);
        }

        async System.Threading.Tasks.Task LoadControlPanelItemValues(System.Threading.CancellationToken cancellationToken)
        {
            // Starts from an empty dictionary on every load, so values from a previously loaded
            // resource do not carry over.
            _controlPanelItemValues = new Dictionary<string, ControlPanelItemValue>();
            // Each call passes the version returned by the previous call and stores the new one,
            // so later polls ask only for what changed since then.
            uint version = 0;
            int delay = 0;
            while (true)
            {
                try
                {
                    // The delay is zero on the first pass, so the first fetch runs immediately;
                    // after that it waits 5000 ms.
                    await System.Threading.Tasks.Task.Delay(delay, cancellationToken);
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        var controlPanelAdmin = RemoteCoreTransport
                            .GetControlPanelAdmin(Globals.CurrentSession.Connection.GetCurrentSession().AdminSession);
                        version = controlPanelAdmin.GetUpdatedItemValues(version, out var items);
                        // Copy-then-swap merge: current {A:1,B:2} with updates {B:3,C:4} becomes
                        // {A:1,B:3,C:4}.
                        var itemValues = new Dictionary<string, ControlPanelItemValue>(_controlPanelItemValues);
                        foreach (var keyValuePair in items)
                            itemValues[keyValuePair.Key] = keyValuePair.Value;
                        _controlPanelItemValues = itemValues;
                    }, cancellationToken);
                    delay = 5000;
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    break; // Don't throw exception. Just silently exit when a cancellation is requested.
                }
                catch
                {
                    // On failure, the version is left unchanged, so the next poll requests the
                    // same changes again.
                    delay = 5000;
                    // Ignore all other exceptions.
                }
            }
        }

        public async System.Threading.Tasks.Task<Dictionary<string,ControlPanels.Managed.ControlPanelItem>> GetControlPanelItemsAsync()
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                var controlPanelAdmin = RemoteCoreTransport.GetControlPanelAdmin(Globals.CurrentSession.Connection.GetCurrentSession().AdminSession);
                // Passes version 0 and returns the items dictionary, ignoring the version the call
                // returns.
                controlPanelAdmin.GetItems(0, out var items);
                return items;
            }, CancellationToken);
        }

        protected override CentralServer.ControlPanel GetNewItem()
        {
            CentralServer.ControlPanel entity = base.GetNewItem();
            entity.ServerId = BuiltInResources.CenralServerId;
            return entity;
        }
    }
}
