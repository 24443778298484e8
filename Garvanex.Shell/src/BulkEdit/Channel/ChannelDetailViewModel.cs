/*
 * Bulk-edit page for channel details: it reads the values the edited channels share from the
 * parent's BulkData and writes only the fields the user changed into the parent's SaveBulkData.
 * The parent drives both steps through its Loaded and Saving events, so Load runs before any edit
 * and Save runs when the parent saves. Each field is a tracked property. Its change flag is
 * cleared right after loading, so only edits made after that point count. Recording
 * configurations, organizations and storages are picked through selection dialogs, and storages
 * are offered only when all channels share one server.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.BulkEdit.MultipleChannel;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;
using static Garvanex.Controls.UiGlobals.PropertyGrid;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.BulkEdit.Channel
{
    /// <summary>
    /// Details page of the channel bulk editor: the recording configurations, storages,
    /// organization and video-lost time the edited channels share (empty where they differ). A
    /// changed value is written into every channel; the title is shown only.
    /// </summary>
    public class ChannelDetailViewModel : PageViewModel
    {
        /// <summary>
        /// Source of the shared values (BulkData), of the values to store (SaveBulkData), of the
        /// channel list and of the Loaded and Saving events.
        /// </summary>
        private readonly MultipleChannelViewModel _parent;

        public ChannelDetailViewModel(MultipleChannelViewModel parent)
        {
            _parent = parent;
            Title = new BaseProperty<string>();
            // The title is only shown, so it never reaches Save.
            Title.SetReadOnly(true);
            OrganizationId = new ResourceIdImageTextProperty();
            MainstreamRecordingGroupId = new ResourceIdImageTextProperty();
            SubstreamRecordingGroupId = new ResourceIdImageTextProperty();
            EdgestreamRecordingGroupId = new ResourceIdImageTextProperty();
            // The three storage fields are built alike so they share one formatter and one icon
            // rule.
            MainstreamStorageId = NewStorageProperty();
            SubstreamStorageId = NewStorageProperty();
            EdgestreamStorageId = NewStorageProperty();
            VideoLostTime = new BaseProperty<int?>();

            RegisterSubModel(() => Title);
            RegisterSubModel(() => OrganizationId);
            RegisterSubModel(() => MainstreamRecordingGroupId);
            RegisterSubModel(() => SubstreamRecordingGroupId);
            RegisterSubModel(() => EdgestreamRecordingGroupId);
            RegisterSubModel(() => MainstreamStorageId);
            RegisterSubModel(() => SubstreamStorageId);
            RegisterSubModel(() => EdgestreamStorageId);
            RegisterSubModel(() => VideoLostTime);

            ChangeOrganizationCommand = new HardCommand(ExecuteChangeOrganizationCommand);
            SelectRecordingConfigCommand = new HardCommand(() => SelectRecordingConfig(MainstreamRecordingGroupId));
            SelectSubstreamRecordingConfigCommand = new HardCommand(() => SelectRecordingConfig(SubstreamRecordingGroupId));
            SelectEdgeStreamRecordingConfigCommand = new HardCommand(() => SelectRecordingConfig(EdgestreamRecordingGroupId));
            // Storages belong to a server, so they are picked only when every channel is on the same one.
            SelectStorageCommand = new HardCommand(() => SelectStorage(MainstreamStorageId), IsServerCommon);
            SelectSubstreamStorageCommand = new HardCommand(() => SelectStorage(SubstreamStorageId), IsServerCommon);
            SelectEdgeStreamStorageCommand = new HardCommand(() => SelectStorage(EdgestreamStorageId), IsServerCommon);

            // Subscribing here ties this page to the parent's lifecycle for as long as the parent
            // raises these events.
            parent.Loaded += (sender, e) => Load();
            parent.Saving += (sender, e) => Save();
        }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public BaseProperty Title { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public ImageTextProperty OrganizationId { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public ImageTextProperty MainstreamRecordingGroupId { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public ImageTextProperty SubstreamRecordingGroupId { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public ImageTextProperty EdgestreamRecordingGroupId { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public ImageTextProperty MainstreamStorageId { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public ImageTextProperty SubstreamStorageId { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public ImageTextProperty EdgestreamStorageId { get; }

        [TrackChanges(TrackChangesDetectionOptions.Equality)]
        public BaseProperty VideoLostTime { get; }

        /// <summary>
        /// Edge recording is set only when the models of all channels record on the device.
        /// </summary>
        public bool IsEdgeRecordingApplicable => _parent.BulkData.SameCapabilities.HasFlag(DeviceModelCapabilities.UseEdgeRecording);

        public ICommand ChangeOrganizationCommand { get; }

        public ICommand SelectRecordingConfigCommand { get; }

        public ICommand SelectSubstreamRecordingConfigCommand { get; }

        public ICommand SelectEdgeStreamRecordingConfigCommand { get; }

        public ICommand SelectStorageCommand { get; }

        public ICommand SelectSubstreamStorageCommand { get; }

        public ICommand SelectEdgeStreamStorageCommand { get; }

        public override void Load()
        {
            var data = _parent.BulkData;
            // A name is shown only for a single channel. With two or more channels the title is
            // reset to null.
            Title.Reset(data.Count == 1 ? _parent.Channels[0].ChannelName : null);
            OrganizationId.Reset(data.OrganizationId);
            MainstreamRecordingGroupId.Reset(data.RecordingGroupId);
            SubstreamRecordingGroupId.Reset(data.SubstreamRecordingGroupId);
            EdgestreamRecordingGroupId.Reset(data.EdgeStreamRecordingGroupId);
            MainstreamStorageId.Reset(data.MainStorageId);
            SubstreamStorageId.Reset(data.SubStreamStorageId);
            EdgestreamStorageId.Reset(data.EdgeStreamStorageId);
            VideoLostTime.Reset(data.VideoLostTime);
            // Without this call the values just loaded would count as changes, and Save would
            // write every field back into all channels.
            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// Only changed fields are copied, so fields the user left alone keep whatever SaveBulkData
        /// already holds. For example, if only the video-lost time was edited, Save sets
        /// data.VideoLostTime and nothing else.
        /// </summary>
        public override void Save()
        {
            var data = _parent.SaveBulkData;
            if (OrganizationId.IsChanged)
                data.OrganizationId = (int?)OrganizationId.Value;
            if (MainstreamRecordingGroupId.IsChanged)
                data.RecordingGroupId = (int?)MainstreamRecordingGroupId.Value;
            if (SubstreamRecordingGroupId.IsChanged)
                data.SubstreamRecordingGroupId = (int?)SubstreamRecordingGroupId.Value;
            if (EdgestreamRecordingGroupId.IsChanged)
                data.EdgeStreamRecordingGroupId = (int?)EdgestreamRecordingGroupId.Value;
            if (MainstreamStorageId.IsChanged)
                data.MainStorageId = (int?)MainstreamStorageId.Value;
            if (SubstreamStorageId.IsChanged)
                data.SubStreamStorageId = (int?)SubstreamStorageId.Value;
            if (EdgestreamStorageId.IsChanged)
                data.EdgeStreamStorageId = (int?)EdgestreamStorageId.Value;
            if (VideoLostTime.IsChanged)
                data.VideoLostTime = (int?)VideoLostTime.Value;
        }

        /// <summary>
        /// The icon is the storage image only for a non-zero int id. A null value or 0 shows the
        /// void image.
        /// </summary>
        private static ImageTextProperty NewStorageProperty()
        {
            return new ObjectImageTextProperty(null)
            {
                TextFormatter = Globals.Formatters.ServerStorageDisplayNameFormatter,
                GetImage = x => ImageHelper.GetImage16(x is int id && id != 0 ? ImageType.Storage : ImageType.Void)
            };
        }

        private bool IsServerCommon()
        {
            // The three storage commands are built with this check, so they depend on BulkData
            // carrying a ServerId.
            return _parent.BulkData.ServerId.HasValue;
        }

        private void SelectRecordingConfig(ImageTextProperty property)
        {
            // An empty value is passed to the dialog as Id 0. The Id is written back only when the
            // dialog returns true. UpdateState runs either way.
            var resource = (IResource)new Resource { Id = (int?)property.Value ?? 0 };
            if (Utils.SelectRecordingConfig(ref resource))
                property.Value = resource.Id;
            UpdateState();
        }

        private void SelectStorage(ImageTextProperty property)
        {
            var id = (int?)property.Value ?? 0;
            // The dialog is limited to storages of the common server, which is given by its Id
            // only. If BulkData has no ServerId, 0 is passed instead.
            if (Utils.SelectServerStorageId(ref id, new ResourceContext { Server = new CentralServer.Server { Id = _parent.BulkData.ServerId ?? 0 } }))
                property.Value = id;
            UpdateState();
        }

        private void ExecuteChangeOrganizationCommand()
        {
            // Organizations come from the session cache. If the current Id is missing from it, the
            // dialog starts with null.
            var organizations = Globals.CurrentSession.DataReader.GetCache<Organization>().Values.Cast<IResource>().ToList();
            var resource = (IResource)organizations.FirstOrDefault(x => x.Id == ((int?)OrganizationId.Value ?? 0));
            // The value changes only when the dialog returns true and a resource was picked. A
            // null result leaves the organization unchanged, so this command cannot clear it.
            if (Utils.SelectAddableResource(ref resource, Resources.Utils_SelectResource_Caption, Resources.Utils_SelectResource_TableCaption,
                    () => organizations, null, new List<ResourceType>(), false, null) && resource != null)
                OrganizationId.Value = resource.Id;
            UpdateState();
        }
    }
}
