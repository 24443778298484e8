/*
 * Binds the recording-profile editor's controls to a RecordingProfileDetailViewModel when the base
 * view raises ViewModelBinding, then hides options for server features that are not present. The
 * constructor builds the layout and subscribes the handler. The handler casts ViewModel and pairs
 * each control property with a view model property. Two-way bindings carry the title, checkbox
 * states, frame-rate limits and post-recording interval. One-way bindings, some inverted, derive
 * which alert options are enabled from the continuous settings.
 */
using System;
using Garvanex.Data;
using Garvanex.Controls.Helpers;

namespace Garvanex.Shell.Views.DetailViews.RecordingProfile {
    public partial class RecordingProfileDetailView : Garvanex.Views.DetailView {
        public RecordingProfileDetailView() {
            // Creates the controls that the binding handler reads, so it has to run before any
            // binding pass.
            InitializeComponent();
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e) {
            // The explicit cast throws InvalidCastException if ViewModel is any other type, so
            // this view only works with this view model.
            RecordingProfileDetailViewModel viewModel = (RecordingProfileDetailViewModel)ViewModel;

            ControlBindings.AddBinding(_titleDetailedTextbox.TextEdit, c => c.Text, viewModel, p => p.Title);

            ControlBindings.AddBinding(
                _videoStreamContionous.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsContinousVideoStreamRecordingEnabled);
            
            // The continuous frame-rate wrapper follows the continuous video flag, so the limit
            // can only be set while continuous video recording is on.
            ControlBindings.AddBinding(
                _limitFrameRateContinousIsEnabled,
                c => c.Enabled,
                viewModel,
                p => p.IsContinousVideoStreamRecordingEnabled);

            ControlBindings.AddBinding(
                _limitFrameRateContinousIsEnabled.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsContinousLimitFrameRateEnabled);
            
            // The number box follows its own checkbox flag, so a limit can be typed only after
            // that box is ticked.
            ControlBindings.AddBinding(
                _limitFrameRateContinousIsEnabledEdit,
                c => c.Enabled,
                viewModel,
                p => p.IsContinousLimitFrameRateEnabled);

            // The designer gives this editor an integer mask style, which shapes what EditValue
            // can hold.
            ControlBindings
                .AddBinding(
                    _limitFrameRateContinousIsEnabledEdit,
                    c => c.EditValue,
                    viewModel,
                    p => p.ContinousFrameRateLimit);

            ControlBindings.AddBinding(
                _audioStreamContionous.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsContinousAudioStreamRecordingEnabled);
            
            ControlBindings.AddBinding(
                _motionStreamContinous.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsContinousMotionSteamRecordingEnabled);

            ControlBindings.AddBinding(
                _eventStreamContinous.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsContinousEventStreamRecordingEnabled);

            ControlBindings.AddBinding(
                _vcaStreamContinous.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsContinousVcaStreamRecordingEnabled);

            ControlBindings.AddBinding(
                _videoStreamAlertIsEnabled.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsAlertVideoStreamRecordingEnabled);

            // Inverted one-way binding: while continuous video is on (true), the alert video
            // checkbox is disabled (false), and the reverse when it is off.
            ControlBindings.AddOneWayBinding(
                _videoStreamAlertIsEnabled.CheckEdit,
                c => c.Enabled,
                viewModel,
                p => p.IsContinousVideoStreamRecordingEnabled,
                x => !x);

            ControlBindings.AddBinding(
                _limitFrameRateAlertIsEnabled.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsAlertLimitFrameRateEnabled);

            // The enabled state comes from a computed view model property, so it is bound one way
            // only.
            ControlBindings.AddOneWayBinding(
                _limitFrameRateAlertIsEnabled,
                c => c.Enabled,
                viewModel,
                p => p.CanAlertLimitFrameRateBeEnabled);

            ControlBindings.AddBinding(
                _limitFrameRateAlertIsEnabledEdit,
                c => c.Enabled,
                viewModel,
                p => p.IsAlertLimitFrameRateEnabled);

            ControlBindings.AddBinding(
                _limitFrameRateAlertIsEnabledEdit,
                c => c.EditValue,
                viewModel,
                p => p.AlertFrameRateLimit);

            ControlBindings.AddBinding(
                _audioStreamAlert.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsAlertAudioStreamRecordingEnabled);

            // Same inversion as for video: turning on continuous audio disables the alert audio
            // checkbox.
            ControlBindings.AddOneWayBinding(
                _audioStreamAlert.CheckEdit,
                c => c.Enabled,
                viewModel,
                p => p.IsContinousAudioStreamRecordingEnabled,
                x => !x);

            ControlBindings.AddBinding(
                _postRecordingIntervalDetailedTextbox.TextEdit,
                c => c.Text,
                viewModel,
                p => p.PostRecordingInterval);

            ControlBindings.AddBinding(
                _detectedMotionTriggersAlert.CheckEdit,
                c => c.Checked,
                viewModel,
                p => p.IsDetectedMotionTriggersAlertEnabled);
            
            // Registered after all bindings, with the view model as data source for property
            // errors shown on this view.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });
            
            // Feature checks run on each binding pass. The motion, detected-motion, video and
            // frame-rate controls are never hidden here.
            _audioStreamAlert.Visible = Globals.Features.Contains(CentralServer.Feature.AudioRecording);
            _audioStreamContionous.Visible = Globals.Features.Contains(CentralServer.Feature.AudioRecording);
            _vcaStreamContinous.Visible = Globals.Features.Contains(CentralServer.Feature.VideoContentAnalytics);
            _eventStreamContinous.Visible = Globals.Features.Contains(CentralServer.Feature.EventRecording);
        }
    }
}
