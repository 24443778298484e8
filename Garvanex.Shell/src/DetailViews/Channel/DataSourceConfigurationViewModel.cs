/*
 * Edits a device channel's data source, data ID and POS overlay placement. Load copies the
 * channel's values into tracked state and resets change tracking; Save writes them back into the
 * update item, taking the overlay config from the channel kept by Load. The overlay command opens
 * a dialog over a low substream video source, turning the stored PosOverlayConfig into a
 * VideoOverlayData scene and back; its apply, reset and is-changed callbacks all work on
 * DataOverlayViewModel, which is set only while the dialog is open. Load must run before Save or
 * either command, since they all use _resource.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using CentralServer;
using Garvanex.Data;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Clt;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;
using Garvanex.Shell.Views.DetailViews.Channel.Editors;
using SharpDX;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public class DataSourceConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        /// <summary>
        /// Non-null only while the overlay dialog is shown; GetIsChangedDelegate checks it for
        /// null.
        /// </summary>
        private DataOverlayViewModel _dataOverlayViewModel;
        /// <summary>
        /// The channel given to Load; ApplyDelegate stores dialog edits on it, and Save copies its
        /// overlay config into the request.
        /// </summary>
        private DeviceChannel _resource;
        [TrackChanges]
        private string _title;
        [TrackChanges]
        private string _dataId;
        
        public DataSourceConfigurationViewModel()
        {
            this.DataSourceId = new ResourceIdImageTextProperty();
            this.RegisterSubModel(() => this.DataSourceId);

            ICommand command;
            this.SelectDataSourceCommand = command = new HardCommand(
                this.ExecuteSelectDataSourceCommand, this.CanExecuteSelectDataSourceCommand);
            this.RegisterCommand(command);

            this.ShowMotionExclusionGridCommand = command = new HardCommand(
                this.ExecuteShowMotionExclusionGridCommand, this.CanExecuteShowMotionExclusionGridCommand);
            this.RegisterCommand(command);
        }
        
        public DataOverlayViewModel DataOverlayViewModel
        {
            get
            {
                return _dataOverlayViewModel;
            }
            set
            {
                this.SetSubmodel(ref _dataOverlayViewModel, value);
            }
        }

        public ICommand ShowMotionExclusionGridCommand { get; private set; }

        public ICommand SelectDataSourceCommand { get; private set; }
        
        [TrackChanges(TrackChangesDetectionOptions.Invalidate)]
        public ImageTextProperty DataSourceId { get; private set; }

        public string DataId
        {
            get
            {
                return _dataId;
            }
            set
            {
                this.SetProperty2(ref _dataId, value);
            }
        }

        #region ICSObjectPageViewModelMembers
        public void Load(ICSObject resource, ObjectResult response)
        {
            _resource = (DeviceChannel) resource;
            DataSourceId.Value = _resource.DataSourceId;
            // The field is set directly, skipping SetProperty2, and ResetChanges then makes the
            // loaded values the unchanged baseline.
            _dataId = _resource.DataId;
            base.ResetChanges();
            base.UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var item = (DeviceChannel)resource;
            // Value is boxed; anything that is not an int, such as null when no source was chosen,
            // is saved as 0.
            item.DataSourceId = DataSourceId.Value as int? ?? 0;
            item.DataId = _dataId;
            // Taken from the loaded channel, not the saved item, because ApplyDelegate writes the
            // dialog's result there.
            item.SetPosOverlayConfig(_resource.GetPosOverlayConfig());
        }
        #endregion ICSObjectPageViewModelMembers

        #region ICommand exection functions
        private bool CanExecuteShowMotionExclusionGridCommand()
        {
            return true;
        }

        private void ExecuteShowMotionExclusionGridCommand()
        {
            // If we have unsaved changed, then query the user if he wants to save them, stop if no.
            if (IsChanged)
            {
                // Pending edits must be applied first so the dialog starts from stored data;
                // declining or a failed apply stops here.
                if (DialogUtils.ShowApplyChanges() != DialogResult.Yes)
                    return;

                if (!ParentViewModel.ApplyChanges())
                    return;
            }

            // Checked before any connection is opened, so a renderer failure costs no video
            // session.
            if (!VideoHostManager.CheckVideoRendererCreation())
            {
                DialogUtils.ShowError(
                    Resources.MotionDetectorDetailViewModel_ExecuteShowMotionExclusionGridCommand_RendererFailureMessage,
                    Resources.MotionDetectorDetailViewModel_ExecuteShowMotionExclusionGridCommand_RendererFailureHeader,
                    Resources.MotionDetectorDetailViewModel_ExecuteShowMotionExclusionGridCommand_RendererFailureCaption);
                return;
            }

            string server;
            string login;
            string password;

            using (var source = new VideoSource())
            {
                Globals.CurrentSession.Connection.GetConnectionInfo(out server, out login, out password);
                // A nonzero result only shows a warning; the dialog still opens without a working
                // video source.
                int result = source.Connect(server, login, password, _resource.Id, SubstreamMode.Low);
                if (result != 0 /* NO ERROR */)
                {
                    string message = CSException.GetErrorMessage(result);
                    DialogUtils.ShowWarning(message);
                }

                var view = new DataOverlayView();
                // The reset callback captures the view so it can reach its controller; the scene
                // starts from the channel's stored config.
                DataOverlayViewModel = new DataOverlayViewModel(source, ApplyDelegate, () => ResetToDefaultsDelegate(view),
                    GetIsChangedDelegate) {
                        VideoOverlayData = GetVideoOverlayData(_resource.GetPosOverlayConfig())
                    };

                view.ViewModel = new DataOverlayDialogViewModel(DataOverlayViewModel)
                {
                    Caption = Resources.DataOverlayDialogViewModel_Caption,
                    IconBitmap = Images.icon_16_data_source
                };

                // The finally clears DataOverlayViewModel even if the dialog throws, so later
                // is-changed checks return false; the using block then disposes the video source.
                try
                {
                    DialogUtils.ShowDialogView(view, null);
                }
                finally
                {
                    DataOverlayViewModel = null;
                }
            }
        }

        /// <summary>
        /// Under the controller lock, resets the first POS output in the scene to the rectangle,
        /// line count and timeout of a newly constructed PosOverlayConfig; with no POS output it
        /// returns after only requesting an update.
        /// </summary>
        private void ResetToDefaultsDelegate(DataOverlayView view)
        {
            using (view.Controller.Lock())
            {
                view.Controller.RequestUpdate();
                
                var pos =
                    DataOverlayViewModel.VideoOverlayData.Items.OfType<GarvanexPosOutput>().FirstOrDefault();
                if (pos == null)
                    return;

                var config = new PosOverlayConfig();
                pos.Rectangle = new Rect(0d, 0d, 0d, 0d);
                pos.RelativeLocation = new Vector2((float)config.Rect.X, (float)config.Rect.Y);
                pos.RelativeSize = new Size2F((float)config.Rect.Width, (float)config.Rect.Height);
                pos.LineCount = config.LineCount;
                pos.LineTimeout = config.LineTimeout;
                
                view.Controller.EnsureSelection();
            }
        }

        /// <summary>
        /// True when the channel's stored config differs from one rebuilt from the scene; a scene
        /// with no POS item rebuilds as null.
        /// </summary>
        private bool GetIsChangedDelegate()
        {
            if (DataOverlayViewModel == null)
                return false;
            return !EqualityComparer.Default.Compare(_resource.GetPosOverlayConfig(), GetPosOverlayConfig(DataOverlayViewModel.VideoOverlayData));
        }

        /// <summary>
        /// The new config is stored on the channel before the parent apply, so it stays there even
        /// when this returns false for a missing parent or a failed apply.
        /// </summary>
        private bool ApplyDelegate()
        {
            var newConfig = GetPosOverlayConfig(DataOverlayViewModel.VideoOverlayData);
            _resource.SetPosOverlayConfig(newConfig);
            base.UpdateState();
            return ParentViewModel != null && ParentViewModel.ApplyChanges();
        }

        private bool CanExecuteSelectDataSourceCommand()
        {
            return true;
        }

        /// <summary>
        /// Seeds the picker with the current id (0 when none) and limits it to the channel's
        /// server; only a confirmed choice replaces the id, which the bindings then show.
        /// </summary>
        private void ExecuteSelectDataSourceCommand()
        {
            IResource resource = new Resource
            {
                Id = (int?)DataSourceId.Value ?? 0
            };
            if (Utils.SelectDataSource(ref resource, true, true, _resource.ServerId))
                DataSourceId.Value = resource.Id;
        }
        #endregion  ICommand exection functions

        /// <summary>
        /// Builds a one-item scene whose POS output points back to it through SceneData. With Rect
        /// X=0.1, Y=0.2, Width=0.5, Height=0.3, the output gets location (0.1, 0.2) and size (0.5,
        /// 0.3), narrowed to float.
        /// </summary>
        private VideoOverlayData GetVideoOverlayData(PosOverlayConfig config)
        {
            var data = new VideoOverlayData();
            data.Items.Add(new GarvanexPosOutput
            {
                SceneData = data,
                RelativeLocation = new Vector2((float)config.Rect.X, (float)config.Rect.Y),
                RelativeSize = new Size2F((float)config.Rect.Width, (float)config.Rect.Height),
                LineCount = config.LineCount,
                LineTimeout = config.LineTimeout
            }); 
            return data;
        }

        /// <summary>
        /// Inverse of GetVideoOverlayData: the first POS output's location and size form Rect, so
        /// location (0.1, 0.2) and size (0.5, 0.3) give back X=0.1, Y=0.2, Width=0.5, Height=0.3.
        /// Returns null for a null scene or one without a POS output.
        /// </summary>
        private PosOverlayConfig GetPosOverlayConfig(VideoOverlayData data)
        {
            if (data == null)
                return null;
            
            var pos = data.Items.OfType<GarvanexPosOutput>().FirstOrDefault();
            if (pos == null)
                return null;

            var config = new PosOverlayConfig
            {
                Rect = new Rect(new System.Windows.Point(pos.RelativeLocation.X, pos.RelativeLocation.Y),
                                new System.Windows.Size(pos.RelativeSize.Width, pos.RelativeSize.Height)),
                LineCount = pos.LineCount,
                LineTimeout = pos.LineTimeout
            };
            return config;
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                this.SetProperty2(ref _title, value);
            }
        }
    }
}
