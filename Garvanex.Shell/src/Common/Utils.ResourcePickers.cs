/*
 * Opens modal selector dialogs over resources read from the current session's main database,
 * builds default alert lists for a device channel, and sends update requests to the server. Most
 * selectors build a single- or multiple-selection view model around a delegate that enumerates
 * candidates, preselect the current value, show a MultipleSelectorView through DialogUtils, and
 * read the selection back only when the dialog returns true. MakeUserCalendarSelectorView instead
 * returns the prepared view unshown. UpdateObjects stamps a unique cookie on a request before
 * persisting it, then either returns after the cookie lookup or routes errors through
 * CommandNotifier or a caller callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using CentralServer.ExternalDatabase;
using CentralServer.TimeSeries;
using Garvanex.Controls.UiElements;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Bindings;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Server;
using CSObjectTypes = CentralServer.CSObjectTypes;
using Garvanex.Shell.Views.DetailViews.Storage;
using System.Threading;
using System.Threading.Tasks;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Show selector dialog where you can select or unselect resource
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dialogCaption"></param>
        /// <param name="items"></param>
        /// <param name="target"></param>
        /// <param name="getResourcesDelegate"></param>
        /// <param name="multi"></param>
        /// <returns></returns>
        private static bool ShowSelector<T>(string dialogCaption, IList<T> items, object target, Func<IEnumerable<T>> getResourcesDelegate, bool multi)
        {
            // The multi flag picks the multiple- or single-selection model; both are held as
            // IMultipleSelectorViewModel, so the remaining steps are shared.
            IMultipleSelectorViewModel model;
            if (multi)
            {
                model = new MultipleSelectorViewModel<T>(getResourcesDelegate);
            }
            else
            {
                model = new SingleSelectorViewModel<T>(getResourcesDelegate);
            }
            model.Caption = dialogCaption;
            // Cast<IResource> throws InvalidCastException for any element of items that is not an
            // IResource once the sequence is enumerated.
            model.SetSelectedItems(items.Cast<IResource>());
            var view = new MultipleSelectorView();
            view.ViewModel = model;
            // Only a true dialog result writes the selection back to target; any other result
            // leaves target untouched and returns false.
            if ((bool)DialogUtils.ShowDialogView(view))
            {
                // A multi-target control has its contents replaced wholesale; the using block
                // keeps Clear and AddRange inside one update scope and disposes it even if
                // AddRange throws.
                if (target is IMultiTargetControl<T> list)
                {
                    using (list.BeginUpdate())
                    {
                        list.Clear();
                        list.AddRange(model.GetSelectedItems().Cast<T>());
                    }
                }
                else if (target is PropertyGrid.MultiEditor multiEditor)
                {
                    multiEditor.Value = model.GetSelectedItems().Cast<T>();
                }
                else
                {
                    // Any other target type throws here, after the dialog has already closed with
                    // a true result.
                    throw new InvalidOperationException("Sorry, only MultiTargetControl supported yet");
                }
                return true;
            }

            return false;
        }
        public static bool SelectDbSettingsToViewModel<T>(PropertyGrid.PropertyGrid grid, ViewModel viewModel, string propertyName, PropertyGrid.MultiEditor multi)
        {
            // Expects the grid's first selected object to be a StandardBaseViewModel; First throws
            // on an empty selection. The editable resource's external database type filters the
            // candidates.
            var model = grid.SelectedObjects.First() as StandardBaseViewModel;
            var externalDatabaseType = model.EditableResource.ExternalDatabaseType;
            var property = multi.PropertyGrid.SelectedObjects;

            var defaultResource = new DefaultExternalDatabase();

            var getResourcesDelegate = new Func<IEnumerable<CentralServer.ExternalDatabase>>(() => Globals.CurrentSession.DataReader
                .GetData<CentralServer.ExternalDatabase>(DatabaseType.Main).Select(x => x.Value).Where(x => x.Type == externalDatabaseType));

            // Becomes -1 when the editor has no selected object or its first object is not an
            // ExternalDatabase, so the lookup below falls back to the first candidate unless some
            // entry has Id -1.
            var oldExternalDatabaseId = (property.FirstOrDefault() as CentralServer.ExternalDatabase)?.Id ?? -1;

            // Places the sequence from defaultResource.AsEnumerable() ahead of the filtered
            // databases, so the default entry is offered first.
            var getDefaultResourcesDelegate = new Func<IEnumerable<CentralServer.ExternalDatabase>>(() => defaultResource == null
                ? getResourcesDelegate()
                : defaultResource.AsEnumerable().Concat(getResourcesDelegate()));

            IEnumerable<CentralServer.ExternalDatabase> resources = getDefaultResourcesDelegate.Invoke();
            // Keeps the previous database if it is still a candidate, otherwise takes the first
            // candidate, which is null when there are none. Example: old id 7 with candidates
            // [default, 3, 5] gives the default entry.
            CentralServer.ExternalDatabase selected = resources.FirstOrDefault(x => x.Id == oldExternalDatabaseId) ?? resources.FirstOrDefault();


            // The dialog receives the filtered delegate without the default entry, while selected
            // may be that default entry.
            var select =  SelectDbSettings(selected, getResourcesDelegate);
            
            // A non-null pick is written to the editor and reported as true; null leaves the
            // editor unchanged.
            if (select != null)
            {
                multi.Value = select;
                return true;
            }
            return false;
        }

        /// <summary>
        /// create selector editor
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="allowNone"></param>
        /// <returns></returns>
        public static MultipleSelectorView MakeUserCalendarSelectorView(int oldId, bool allowNone)
        {
            // Enumerate is a local iterator, so every enumeration by the model re-reads the
            // calendars from the session.
            var model = new SingleSelectorViewModel<IResource>(Enumerate);

            model.Caption = Resources.SelectUserCalendar;
            // Nothing is preselected when no entry has Id equal to oldId.
            var curr = Enumerate().FirstOrDefault(x => x.Id == oldId);
            if (curr != null)
                model.SetSelectedItems(new[] { curr });
            // The view is returned without being shown; the caller shows it and reads the model.
            var view = new MultipleSelectorView();
            view.ViewModel = model;
            return view;

            IEnumerable<IResource> Enumerate()
            {
                // allowNone puts a None placeholder ahead of the real calendars.
                if (allowNone)
                {
                    yield return new DefaultResource(CSObjectTypes.UserCalendar, ResourceType.__UserCalendar, Resources.None, 0);
                }
                foreach (var x in Globals.CurrentSession.DataReader.GetData<CentralServer.UserCalendar>(DatabaseType.Main).Select(x => x.Value))
                {
                    yield return x;
                }
            }
        }

        /// <summary>
        /// show list of all storages
        /// </summary>
        /// <param name="context"></param>
        /// <param name="storage"></param>
        /// <param name="allowDisabled"></param>
        /// <returns></returns>
        public static CentralServer.ServerStorage SelectStorage(ResourceContext context, CentralServer.ServerStorage storage, bool allowDisabled)
        {
            // Candidates are entries with Id 0, system storages only when allowDisabled is true,
            // and non-system storages only on the context's server. Example: with server 5, a
            // non-system storage with ServerId 3 is left out. Returns null when SelectResource
            // returns null.
            return (CentralServer.ServerStorage)SelectResource("Select storage", (IResource)storage, new Func<IEnumerable<CentralServer.ServerStorage>>(() =>
                Globals.CurrentSession.DataReader.GetData<CentralServer.ServerStorage>(DatabaseType.Main)
                .Select(x => x.Value)
                .Where(x => x.Id == 0 || (x.IsSystemObject ? allowDisabled : x.ServerId == context.Server.Id))));
        }


        /// <summary>
        /// gernerate AlertData from motion 
        /// </summary>
        /// <param name="proposedAlerts"></param>
        /// <param name="ch"></param>
        /// <returns></returns>
        public static AlertData[] GenerateDefaultAlerts(DeviceChannel ch, List<bool> proposedAlerts)
        {
            // proposedAlerts must have at least 41 entries (indexes 0 to 40), or indexing throws
            // ArgumentOutOfRangeException. The lambda counts proposal 1 only while motion
            // detection is off.
            Func<DeviceChannel, int, bool> isProposedWithMotionOff = (t, i) => proposedAlerts[i] && t.MDMode == MotionDetectorModes.Off;
            List<AlertData> alerts = new List<AlertData>();
            // Each argument position reads one entry, some as is and some negated; entry 30 counts
            // only while motion detection is on.
            alerts.AddRange(ch.GenerateDefaultAlerts(!proposedAlerts[0], !isProposedWithMotionOff(ch, 1), !proposedAlerts[2], !proposedAlerts[3], !proposedAlerts[4], proposedAlerts[5], proposedAlerts[6], proposedAlerts[7], !proposedAlerts[8], !proposedAlerts[9], proposedAlerts[10], proposedAlerts[11], !proposedAlerts[12], !proposedAlerts[13], !proposedAlerts[14], !proposedAlerts[15], !proposedAlerts[16], !proposedAlerts[17], !proposedAlerts[18], !proposedAlerts[19], !proposedAlerts[20], !proposedAlerts[21], !proposedAlerts[22], !proposedAlerts[23], !proposedAlerts[24], !proposedAlerts[25], proposedAlerts[26], !proposedAlerts[27], proposedAlerts[28], !proposedAlerts[29], !(proposedAlerts[30] && ch.MDMode != MotionDetectorModes.Off), !proposedAlerts[31], !proposedAlerts[32], proposedAlerts[33], !proposedAlerts[34], proposedAlerts[35], !proposedAlerts[36], proposedAlerts[37], !proposedAlerts[38], !proposedAlerts[39], !proposedAlerts[40]));
            // Every alert with a non-empty relay mask gets a companion with DefaultMask, the mask
            // prefixed with '*' unless it already starts with one, and mode Off. ToList
            // materializes the matches before AddRange grows the same list, which would otherwise
            // throw for modification during enumeration.
            alerts.AddRange(alerts.Where(t => t.RelayMask.Length > 0).ToList().Select(t => new AlertData(DataThreadBase.DefaultMask, ((t.RelayMask[0] == '*') ? "" : "*") + t.RelayMask, AlertModes.Off)));
            alerts.Sort((a, b) => a.EventId - b.EventId);
            List<AlertData> result = new List<AlertData>();
            for (int i = 0; i < alerts.Count; ++i)
            {
                var t = alerts[i];
                // Keeps the first alert of each EventId run plus every alert whose relay mask
                // starts with '*' (&& binds tighter than ||). Example: [5 "1", 5 "*1", 7 ""] keeps
                // all three; [5 "", 5 "2"] keeps only the first.
                if (i == 0 || t.EventId != alerts[i - 1].EventId || t.RelayMask.Length > 0 && t.RelayMask[0] == '*')
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// show resources contained in filter
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="current"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static CentralServer.Resource SelectResourceExcept(string caption, IResource current, ISet<int> filter)
        {
            // Offers only resources whose Id is in filter; all others are left out.
            return SelectResource(caption, current, () =>
                Globals.CurrentSession.DataReader.GetData<CentralServer.Resource>(DatabaseType.Main).Values
                .Where(x => filter.Contains(x.Id)));
        }

        public static CentralServer.Resource SelectResourceExcept(CentralServer.CSObjectTypes type, string caption, IResource current, ISet<int> unselectable)
        {
            // Only resources of the given type are offered; secondary VCA mappings and ids in
            // unselectable are left out.
            return SelectResource(caption, current, () =>
                Globals.CurrentSession.DataReader.GetData<CentralServer.Resource>(DatabaseType.Main).Values
                .Where(x => ((ICSObject)x).ObjectType == type && x.Type != ResourceType.VCASecondaryMappings && !unselectable.Contains(((ICSObject)x).Id)));
        }

        /// <summary>
        /// Shared single-selection dialog. It returns the first selected item, or null when the
        /// dialog is not confirmed or nothing is selected; a selected IResource that is not a
        /// CentralServer.Resource makes the cast throw.
        /// </summary>
        public static CentralServer.Resource SelectResource(string caption, IResource current, Func<IEnumerable<IResource>> getSelectableResourcesDelegate)
        {
            var model = new SingleSelectorViewModel<IResource>(getSelectableResourcesDelegate);
            model.Caption = caption;

            // A null current leaves the dialog with no preselection.
            if (current != null)
                model.SetSelectedItems(new[] { current });

            var view = new MultipleSelectorView();
            view.ViewModel = model;
            if ((bool)DialogUtils.ShowDialogView(view))
                return (CentralServer.Resource)model.GetSelectedItems().FirstOrDefault();
            return null;
        }

        public static CentralServer.GroupBase BrowseForGroup(CentralServer.Resource parent, bool parentSelectable, bool selfSelectable, string caption)
        {
            // Offers groups whose relation has a group as parent, plus those with a null parent
            // when parentSelectable is true. Example: A (parent null) and B (parent A) gives only
            // B, or A and B when parentSelectable. Groups without a relation never appear, and a
            // group with several qualifying relations appears once per relation.
            var model = new SingleSelectorViewModel<CentralServer.Resource>(() =>
            {
                var groups = Globals.CurrentSession.DataReader.GetData<CentralServer.GroupBase>(DatabaseType.Main).Values;
                var groupParents = Globals.CurrentSession.DataReader.GetData<Relation>(DatabaseType.Main).Values.Where(x => groups.Any(y => y.Id == x.ChildId));

                var validParentIds = groups
                    .Select(x => (int?)x.Id)
                    .Concat(parentSelectable ? new int?[] { null } : new int?[0])
                    .ToHashSet();

                return groupParents
                    .Where(x => validParentIds.Contains(x.ParentId))
                    .Select(x => (CentralServer.GroupBase)groups.First(g => g.Id == x.ChildId))
                    .ToList();
            });
            model.Caption = caption;

            // The parent is preselected only when selfSelectable is true.
            if (selfSelectable && parent != null)
                model.SetSelectedItems(new [] { parent });

            var view = new MultipleSelectorView();
            view.ViewModel = model;
            if ((bool)DialogUtils.ShowDialogView(view))
                return (CentralServer.GroupBase)GetAncestor(model.GetSelectedItems().First());
            return null;
        }
        /// <summary>
        /// Returns items in post-order, with each item after all its descendants. Roots are items
        /// with a null parent id or one that matches no item's id. visited stops repeat visits for
        /// duplicate ids and cycles, and items reachable only through a cycle with no root are
        /// omitted.
        /// </summary>
        private static IEnumerable<T> SortByHierarchy<T, TId>(IEnumerable<T> items, Func<T, TId> getId, Func<T, TId> getParentId) 
        {
            var itemsByParentLookup = items.ToLookup(x => getParentId(x));
            var validParentIds = items.Select(getId).ToHashSet();
            
            var sortedList = new List<T>();
            var visited = new HashSet<TId>();
            
            void Visit(T item)
            {
                var itemId = getId(item);
                if (!visited.Add(itemId)) 
                    return;
                
                // Process children first
                if (itemsByParentLookup.Contains(itemId))
                {
                    // Children without children of their own come first, because false sorts
                    // before true. Example: root R with leaf L and P (child C) gives L, C, P, R.
                    foreach (var child in itemsByParentLookup[itemId].OrderBy(x => itemsByParentLookup.Contains(getId(x))).ToList())
                        Visit(child);
                }
                
                sortedList.Add(item);
            }
            
            // Process items without parents or with invalid parents
            var rootItems = items.Where(x => getParentId(x) == null || !validParentIds.Contains(getParentId(x)));
            
            foreach (var item in rootItems)
                Visit(item);
            
            return sortedList;
        }

        public static CentralServer.UpdateRequestObject GetCookieUpdateAwaiter(int cookie)
        {
            // The as cast yields null when WaitForEvent returns anything other than an
            // UpdateRequestObject.
            CentralServer.UpdateRequestObject ret = WaitForEvent<CentralServer.UpdateRequestObject>(x => x.Cookie == cookie) as CentralServer.UpdateRequestObject;

            return ret;
        }
        public static CentralServer.UpdateResult UpdateObjects(CentralServer.UpdateRequest request, DatabaseType databaseType, Func<UpdateRequest, UpdateResult, bool> processUpdateResult = null)
        {
            // A null or empty request returns null without contacting the server.
            if (request == null || request.UpdateRequestObjects.Count == 0)
            {
                return null;
            }

            // The cookie is stamped before Persist so the later cookie lookup can match events to
            // this request.
            int cookie = Garvanex.Data.Utils.GetUniqueCookie();
            request.Cookie = cookie;
            CentralServer.UpdateResult result = Globals.CurrentSession.DataWriter.Persist(request, databaseType);
            // A null result from Persist is traced and falls through to return null.
            if (result == null)
            {
                Trace.TraceError("SendRequestEx: pCS == null");
            }
            else
            {
                if (result.ErrorCode == 0)
                {
                    // On success the result is returned only after GetCookieUpdateAwaiter returns
                    // for this cookie.
                    var awaiter = Utils.GetCookieUpdateAwaiter(cookie);
                    return result;
                }
                else
                {
                    // On error, a notification reported by CommandNotifier yields null, a callback
                    // returning true yields the result, and anything else is traced and also
                    // yields the result. A non-null return therefore does not mean success, so
                    // callers must check ErrorCode.
                    if (CommandNotifier.NotifyAboutPersistError(request, result))
                    {
                        return null;
                    }
                    else if (processUpdateResult != null && processUpdateResult(request, result))
                    {
                        return result;
                    }
                    else
                    {
                        Trace.TraceError("SendRequestEx: pCS==null,err code={0}, err message='{1}'", result.ErrorCode, result.ErrorMsg);
                        return result;
                    }
                }
            }
            // Reached only when Persist returned null.
            return null;
        }
    }
}
