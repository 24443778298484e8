/*
 * Keeps the motion detector fields of the channel bulk editor in step with the parent editor. On
 * the parent's Loaded event each property is reset from BulkData. On Saving, only the properties
 * the user changed are copied into SaveBulkData. Each field is a change-tracked BaseProperty
 * registered as a sub-model. UpdateModes offers every MotionDetectorUpdateMode value with its
 * display name for the mode picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Views.BulkEdit.MultipleChannel;
using Garvanex.Views;

namespace Garvanex.Shell.Views.BulkEdit.Channel
{
    /// <summary>
    /// Motion detector page of the channel bulk editor: a mode to give every channel (shown as the one
    /// they share; None leaves each channel's mode), and the server detector's settings the channels share.
    /// </summary>
    public class MotionDetectorDetailViewModel : PageViewModel
    {
        private readonly MultipleChannelViewModel _parent;

        public MotionDetectorDetailViewModel(MultipleChannelViewModel parent)
        {
            _parent = parent;
            // One entry per enum value in declaration order, captioned by the global enum
            // display-name formatter.
            UpdateModes = Enum.GetValues(typeof(MotionDetectorUpdateMode)).Cast<MotionDetectorUpdateMode>()
                .Select(x => (ILookupEntry)new LookupEntry<MotionDetectorUpdateMode>(x, x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)))
                .ToList();
            UpdateMode = new BaseProperty<MotionDetectorUpdateMode>();
            MDMinimalFrameInterval = new BaseProperty<int?>();
            MDSensitivity = new BaseProperty<int?>();
            MDUseLowResolutionStream = new BaseProperty<bool?>();
            RegisterSubModel(() => UpdateMode);
            RegisterSubModel(() => MDMinimalFrameInterval);
            RegisterSubModel(() => MDSensitivity);
            RegisterSubModel(() => MDUseLowResolutionStream);

            // The page does not load or save on its own; it follows the parent's events.
            parent.Loaded += (sender, e) => Load();
            parent.Saving += (sender, e) => Save();
        }

        public IList<ILookupEntry> UpdateModes { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public BaseProperty UpdateMode { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public BaseProperty MDMinimalFrameInterval { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public BaseProperty MDSensitivity { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public BaseProperty MDUseLowResolutionStream { get; }

        public override void Load()
        {
            var data = _parent.BulkData;
            UpdateMode.Reset(data.MDModeUpdate);
            MDMinimalFrameInterval.Reset(data.MDMinimalFrameInterval);
            MDSensitivity.Reset(data.MDSensitivity);
            MDUseLowResolutionStream.Reset(data.MDUseLowResolutionStream);
            // Cleared after the resets so the loaded values are not taken as edits.
            ResetChanges();
            UpdateState();
        }

        public override void Save()
        {
            var data = _parent.SaveBulkData;
            // An unchanged property leaves its SaveBulkData field as it is; e.g. editing only the
            // sensitivity writes MDSensitivity and nothing else from this page.
            if (UpdateMode.IsChanged)
                data.MDModeUpdate = (MotionDetectorUpdateMode?)UpdateMode.Value;
            if (MDMinimalFrameInterval.IsChanged)
                data.MDMinimalFrameInterval = (int?)MDMinimalFrameInterval.Value;
            if (MDSensitivity.IsChanged)
                data.MDSensitivity = (int?)MDSensitivity.Value;
            if (MDUseLowResolutionStream.IsChanged)
                data.MDUseLowResolutionStream = (bool?)MDUseLowResolutionStream.Value;
            // Assigned on every save, false included, so the flag always reflects this page's
            // current state.
            data.IsMotionDetectionChanged = IsChanged;
        }
    }
}
