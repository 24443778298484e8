using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Data.VideoAnalytics;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;
using Garvanex.Shell.Views.Common.GenericEditor;
using Garvanex.Shell.Views.DetailViews.Channel.Editors;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public partial class VideoAnalyticsDetailViewModel
    {
        /// <summary>
        /// Opens the overlay editor (zones, lines, rules, regions of interest) over the channel's
        /// live video. The page is the editor's source: the editor loads the configuration from it
        /// and, on OK, hands its shapes back through <see cref="VideoAnalyticsViewModel.IVideoOverlaysSource.Save"/>.
        /// </summary>
        private void ExecuteConfigureCommand()
        {
            if (!Utils.ValidateVideoRenderer())
                return;

            using (var videoSource = new VideoSource())
            {
                var connectionArgs = Globals.CurrentSession.Connection.GetConnectionArgs();
                var substreamMode = _useSubstream ? Clt.SubstreamMode.Sub : Clt.SubstreamMode.Main;
                int result = videoSource.Connect(_resource.Id, substreamMode, connectionArgs);
                // As for the maximum object size: without video the shapes can still be edited.
                if (result != 0)
                {
                    DialogUtils.ShowWarning(CSException.GetErrorMessage(result));
                }

                // The editor saves its shapes back through this page when it is applied.
                var viewModel = new VideoOverlayViewModel(_resource, videoSource, null, null) { Classes = AvailableClasses.ToList() };
                viewModel.AddSource(this);

                using (var view = new VideoOverlayView())
                {
                    view.ViewModel = new VideoOverlayDialogViewModel(viewModel);
                    DialogUtils.ShowDialogView(view);
                }
            }
        }

        /// <summary>
        /// Runs after the channel was applied: the "VCA rule triggered" events of the channel keep
        /// the rule's title in their parameters, so a rule renamed in the overlay editor is renamed
        /// in those events too. Events of rules that no longer exist are left as they are (their
        /// page reports the missing rule).
        /// </summary>
        private void SynchronizeEvents(int channelId)
        {
            var rules = _vcaConfiguration?.ZoneCounterConfig?.EventRules;
            if (rules == null)
                return;

            var titlesById = new Dictionary<string, string>();
            foreach (var rule in rules.Where(x => x.Id != null))
            {
                titlesById[rule.Id] = rule.Name;
            }

            var request = new UpdateRequest();
            var events = Globals.CurrentSession.DataReader.GetCache<CentralServer.Event>().Values
                .Where(x => x.EventType == EventTypes.VcaRuleTriggered && x.ResourceParameterId == channelId);
            foreach (var @event in events)
            {
                var clone = @event.CloneEx();
                var wrapper = new VcaEventWrapper(clone);
                if (wrapper.VcaRuleData?.Id == null || !titlesById.TryGetValue(wrapper.VcaRuleData.Id, out var title) || wrapper.VcaRuleData.Title == title)
                    continue;

                wrapper.VcaRuleData.Title = title;
                wrapper.EncodeParameters();
                request.UpdateRequestObjects.Add(clone.ToUpdateRequestObject());
            }

            if (request.UpdateRequestObjects.Count > 0)
            {
                Utils.UpdateObjects(request);
            }
        }
    }
}
