/*
 * Tests that the event and action dialogs show the registered detail page for every type, save an
 * object of each type to the hosted central server, and keep OPC float limits intact under a
 * comma-decimal culture. A shared generic helper hosts the view in a shown form and walks the enum
 * values plus an extra value 999. For each value it creates or loads an object, sets the type,
 * pumps messages, checks the active page and its binding, fills the page through a callback, waits
 * for validation and applies the changes. While it runs, a static DialogShowing handler answers
 * the OPC variable selector and records any other dialog. The nested subclasses expose the
 * protected page table so the helper can reach each page's wrapper view and view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Action;
using Garvanex.Shell.Views.DetailViews.Event;
using Garvanex.Shell.Views.DetailViews.Shared.Opc;
using Garvanex.Tests.Data;
using Garvanex.Views;
using Xunit;

namespace Garvanex.Tests.Shell.EventsActions
{
    /// <summary>
    /// The action and event dialogs against the central-server stand-in: each type shows its own
    /// page bound to its own view model, and an object of each type is saved with its type.
    /// </summary>
    public class EventActionDialogTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>A seed channel, and the seed OPC client whose server namespace the stand-in knows.</summary>
        internal const int ChannelId = 1021, OpcClientId = 17001;

        private class TestActionView : ActionView
        {
            public IDictionary<PageViewType, ViewInfo> Pages => ViewInfos;
        }

        private class TestEventView : EventView
        {
            public IDictionary<PageViewType, ViewInfo> Pages => ViewInfos;
        }

        private readonly CentralServerHostFixture _host;

        public EventActionDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// Walks every type of the dialog (and one type no page knows): the page shown is the
        /// registered one, bound to its view model; each type but none is filled and, when its page
        /// is then valid, saved. Returns the types left unsaved and the objects the server holds.
        /// </summary>
        private static (List<TType> Unsaved, List<TResource> Stored) OpenAndSaveEveryType<TResource, TType>(CsObjectView view,
            IDictionary<PageViewType, ViewInfo> pages, Action<TType> setType, Func<TType, PageViewType> pageOf, PageViewType unknownPage,
            Action<object> fill) where TResource : Resource, new() where TType : struct, Enum
        {
            // The helper drives every dialog through this base view model: its editor, its active
            // page, its validation and ApplyChanges.
            var viewModel = (BaseObjectViewModel)view.ViewModel;
            // Every page displayed is collected here so that the shown set can be compared with
            // the registered pages once the walk ends.
            var shown = new HashSet<PageViewType>();
            var unsaved = new List<TType>();
            var dialogs = new List<string>();
            // The OPC pages open the variable selector when they get their client: the gate
            // variable of the plant is chosen there; no other dialog is expected.
            EventHandler<DialogUtils.DialogShowingEventArgs> refuse = (s, e) =>
            {
                // Cancelling skips the real modal loop, so the handler sets the form's
                // DialogResult itself from the selector model's result.
                e.Cancel = true;
                var selector = MainWindowSession.Find<OpcClientEventVariableSelectorView>(e.Form);
                if (selector == null)
                {
                    dialogs.Add(e.Form.Text);
                    return;
                }
                var model = (OpcClientVariableSelectorViewModel)selector.ViewModel;
                // OkCommand runs twice, first with the Plant node current and then with
                // Plant.Gate; Single throws unless exactly one item has each id.
                model.Current = model.Items.Single(x => x.OpcItemNode.ItemId == "Plant");
                model.OkCommand.Execute(null);
                model.Current = model.Items.Single(x => x.OpcItemNode.ItemId == "Plant.Gate");
                model.OkCommand.Execute(null);
                e.Form.DialogResult = model.Result.IsSuccess ? DialogResult.OK : DialogResult.Cancel;
            };
            // DialogShowing is static, so the handler is detached in the finally block; a failing
            // assertion cannot leave it attached for later tests.
            DialogUtils.DialogShowing += refuse;
            // The form the view is shown in disposes it.
            using (var form = new Form())
            {
                form.Controls.Add(view);
                form.Show();
                try
                {
                    // The appended 999 is cast through object to the enum type and is recognised
                    // by its integer value in the next line.
                    foreach (var type in Enum.GetValues(typeof(TType)).Cast<TType>().Concat(new[] { (TType)(object)999 }))
                    {
                        var isUnknown = Convert.ToInt32(type) == 999;
                        // For the unknown value a resource with a fresh id from the session
                        // generator is loaded rather than created, and setType then assigns 999 to
                        // it.
                        if (isUnknown)
                            viewModel.CsObjectEditor.LoadObject(new TResource { Id = Globals.CurrentSession.IdGenerator.GetNextId(), Title = "unknown" });
                        else
                            viewModel.CsObjectEditor.CreateObject();
                        setType(type);
                        // Pumping messages lets the page switch caused by setting the type run
                        // before ActiveViewType is read.
                        Application.DoEvents();

                        var page = isUnknown ? unknownPage : pageOf(type);
                        Assert.Equal(page, viewModel.ActiveViewType);
                        // Each registered View is a ViewWrapper; the wrapped view must hold the
                        // very view model instance registered for the page, since Assert.Same
                        // compares references.
                        var pageView = ((ViewWrapper)pages[page].View).View;
                        Assert.Same(pages[page].ViewModel, ((IView)pageView).ViewModel);
                        shown.Add(page);

                        // The zero value and the unknown value are only checked for their page;
                        // they are never filled or saved.
                        if (Convert.ToInt32(type) == 0 || isUnknown)
                            continue;
                        fill(pages[page].ViewModel);
                        var pageModel = (CommandViewModel)pages[page].ViewModel;
                        // Polls at most 300 times with 10 ms sleeps, pumping messages each time,
                        // until both the page and the dialog validate, so that work posted to the
                        // message loop can finish.
                        for (var i = 0; i < 300 && !(pageModel.Validate() && viewModel.Validate()); i++)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        // Validation is checked again after the loop; a type that still fails is
                        // returned in Unsaved rather than failing here, leaving each test to
                        // decide which types may stay unsaved.
                        if (pageModel.Validate() && viewModel.Validate())
                            Assert.True(viewModel.ApplyChanges(false), type.ToString());
                        else
                            unsaved.Add(type);
                    }
                }
                finally
                {
                    DialogUtils.DialogShowing -= refuse;
                }
            }

            // Any title recorded by the dialog handler fails the test, once the form has been
            // disposed.
            Assert.Empty(dialogs);
            // Every registered page from unknownPage up to the page of the zero value must have
            // been shown, so each page in that range needs some type that leads to it.
            Assert.Equal(pages.Keys.Where(x => x >= unknownPage && x <= pageOf(default)).OrderBy(x => x), shown.OrderBy(x => x));
            // The cache for the resource's object type is refreshed before reading, so the
            // returned list holds what the server now stores.
            Globals.CurrentSession.DataReader.Refresh(typeof(TResource).GetCsObjectType());
            return (unsaved, Globals.CurrentSession.DataReader.GetCache<TResource>().Values.ToList());
        }

        [Fact]
        public void Every_action_type_opens_its_page_and_is_saved_with_its_type()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var view = new TestActionView();
                var viewModel = (ActionViewModel)view.ViewModel;
                // setType writes ActionType on the dialog's view model, and the expected page
                // comes from ActionViewModel.GetPageViewType.
                var (unsaved, stored) = OpenAndSaveEveryType<CentralServer.Action, ActionTypes>(view, view.Pages, x => viewModel.ActionType = x,
                    ActionViewModel.GetPageViewType, PageViewType.UnknownAction, page =>
                    {
                        // The fill callback receives each page's view model and sets only the
                        // fields of the page types it matches.
                        if (page is WriteToAuditLogActionDetailViewModel log)
                            log.LogMessage = "Gate opened";
                        // The access control action's target is an access control system, which
                        // the stand-in has none of.
                        if (page is OpcClientActionDetailViewModel opc)
                            opc.Parameter1.Value = "1";
                        // OPC client pages target the seed OPC client and all other pages the seed
                        // channel; the access control page gets no target.
                        if (!(page is AccessControlActionDetailViewModel))
                            ((ActionDetailViewModel)page).TargetId = page is OpcClientActionDetailViewModel ? OpcClientId : ChannelId;
                        // The recording profile is the cached Resource with the channel's id.
                        if (page is ActivateRecordingProfileActionDetailViewModel profile)
                            profile.RecordingProfile = Globals.CurrentSession.DataReader.GetCachedItem<Resource>(ChannelId);
                        if (page is CreateBookmarkActionDetailViewModel bookmark)
                            bookmark.BookmarkTitle = "Gate opened";
                        if (page is ManageAccessControlDoorActionDetailViewModel door)
                            door.Code = AccessControlDoorActionCodes.Open;
                    });

                // The access control system's action is chosen from what the system offers, which
                // the stand-in has none of.
                Assert.Equal(ActionTypes.AccessControl, Assert.Single(unsaved));
                // Distinct is needed because the cache can hold several actions of one type, for
                // example from other tests run against the same host.
                Assert.Equal(Enum.GetValues(typeof(ActionTypes)).Cast<ActionTypes>().Except(new[] { ActionTypes.None, ActionTypes.AccessControl }).OrderBy(x => x),
                    stored.Select(x => x.ActionType).Distinct().OrderBy(x => x));
            }
        }

        [Fact]
        public void Every_event_type_opens_its_page_and_is_saved_with_its_type()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var view = new TestEventView();
                var viewModel = (EventViewModel)view.ViewModel;
                // Runs the same walk for events, with EventType set on the dialog and
                // EventViewModel.GetPageViewType giving the expected page.
                var (unsaved, stored) = OpenAndSaveEveryType<CentralServer.Event, EventTypes>(view, view.Pages, x => viewModel.EventType = x,
                    EventViewModel.GetPageViewType, PageViewType.UnknownEvent, page =>
                    {
                        if (page is OpcClientEventDetailViewModel opc)
                            opc.Parameter1.Value = "1";
                        if (page is ExternalServiceEventDetailViewModel service)
                        {
                            // The plate reader's alarm, one of the events it raises.
                            service.GroupId = 17003;
                            service.EventId = "alarm";
                        }
                        ((EventDetailViewModel)page).SourceId = page is OpcClientEventDetailViewModel ? OpcClientId : ChannelId;
                    });

                // Unlike actions, every event type except the zero value must reach a valid, saved
                // state.
                Assert.Empty(unsaved);
                Assert.Equal(Enum.GetValues(typeof(EventTypes)).Cast<EventTypes>().Where(x => x != EventTypes.None).OrderBy(x => x),
                    stored.Select(x => x.EventType).Distinct().OrderBy(x => x));
            }
        }

        [Fact]
        public void A_stored_float_limit_of_an_opc_event_is_saved_unchanged_under_a_decimal_comma_culture()
        {
            // CurrentCulture belongs to the thread, so it is restored in finally and the German
            // culture cannot leak into tests that run later on this thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            using (new MainWindowSession(_host.Port, mainWindow: false))
            using (var form = new Form())
            {
                var view = new TestEventView();
                form.Controls.Add(view);
                form.Show();
                try
                {
                    // de-DE uses a comma as its decimal separator, so 1.5 formats as "1,5"; the
                    // check is that the page's load and save do not alter the stored values.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    var stored = new CentralServer.Event { Id = Globals.CurrentSession.IdGenerator.GetNextId(), Title = "Gate", EventType = EventTypes.OpcClient, ParentId = OpcClientId };
                    // Encode writes the float range condition on Plant.Gate, from 1.5 to 2.5, into
                    // the stored event before the editor loads it.
                    new ConditionData { VariableName = "Plant.Gate", ValueType = VariableValueTypes.Float, Operator = ConditionData.ConditionOperators.InsideRange, DoubleValue = 1.5, DoubleValue2 = 2.5 }.Encode(stored);
                    ((BaseObjectViewModel)view.ViewModel).CsObjectEditor.LoadObject(stored);
                    // Pumping messages lets the OPC event page take up the loaded object before it
                    // is saved.
                    Application.DoEvents();

                    var page = (OpcClientEventDetailViewModel)view.Pages[PageViewType.OpcClientEvent].ViewModel;
                    // Saving into a fresh event means the decoded limits can come only from the
                    // page, not from the loaded object.
                    var saved = new CentralServer.Event { EventType = EventTypes.OpcClient };
                    page.Save(saved, new UpdateRequest());

                    var data = saved.DecodeAsConditionData();
                    Assert.Equal(1.5, data.DoubleValue);
                    Assert.Equal(2.5, data.DoubleValue2);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    }
}
