using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Camera filter of a search screen (CameraSearchViewModel): a summary line and a popup with
    /// the applications, the server/camera tree and the facility maps.
    /// </summary>
    public partial class CameraSearchView : UserControl
    {
        public delegate void OnHandleRenderPositionLayoutEventHandler(ref Rect rect);
        public delegate void OnHandleUpdateBorderBrushColorEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);
        public delegate void OnHandleStopParentScrollForCameraEventHandler(bool stopParentScroll);
        public delegate void OnHandleStopParentScrollForMapListEventHandler(bool stopParentScroll);

        /// <summary>Asks the owner where the popup may open (screen rectangle of the filter area).</summary>
        public event OnHandleRenderPositionLayoutEventHandler OnHandleRenderPositionLayout;

        /// <summary>Raised when the popup opens (true) or closes (false).</summary>
        public event OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

        /// <summary>Raised while the pointer is over the camera tree, so the owner stops its own scrolling.</summary>
        public event OnHandleStopParentScrollForCameraEventHandler OnHandleStopParentScrollForCamera;

        /// <summary>Raised while the pointer is over the map list.</summary>
        public event OnHandleStopParentScrollForMapListEventHandler OnHandleStopParentScrollForMapList;

        public CameraSearchView()
        {
            InitializeComponent();
        }

        private void CameraButtonPopup_Click(object sender, RoutedEventArgs e)
        {
            var area = Utilities.GetAbsolutePlacement(BorderCameraParent, true);
            OnHandleRenderPositionLayout?.Invoke(ref area);
            CameraPopup.HorizontalOffset = area.Right - 1;
            CameraPopup.VerticalOffset = area.Top;
            OnHandleUpdateBorderBrushColor?.Invoke(true, Constants.FilterSearchItemType.CameraSearch);
            if (DataContext is CameraSearchViewModel model)
            {
                model.OpenCameraPopup();
            }
            else
            {
                CameraPopup.IsOpen = true;
            }
            CameraSideList.Focus();
        }

        private void CameraPopup_Closed(object sender, System.EventArgs e)
        {
            OnHandleUpdateBorderBrushColor?.Invoke(false, Constants.FilterSearchItemType.CameraSearch);
        }

        private void CameraPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (DataContext is CameraSearchViewModel model)
            {
                model.CameraPopup_KeyDown(e);
            }
        }

        private void CameraSideList_MouseEnter(object sender, MouseEventArgs e)
        {
            OnHandleStopParentScrollForCamera?.Invoke(true);
        }

        private void CameraSideList_MouseLeave(object sender, MouseEventArgs e)
        {
            OnHandleStopParentScrollForCamera?.Invoke(false);
        }

        private void MapContainerList_MouseEnter(object sender, MouseEventArgs e)
        {
            OnHandleStopParentScrollForMapList?.Invoke(true);
        }

        private void MapContainerList_MouseLeave(object sender, MouseEventArgs e)
        {
            OnHandleStopParentScrollForMapList?.Invoke(false);
        }
    }
}
