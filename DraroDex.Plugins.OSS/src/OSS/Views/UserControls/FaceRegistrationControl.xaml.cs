/*
 * A window that builds a face registration view model from one thumbnail and a camera ID, limits
 * its search model to the given AI servers and binds to it. The detection item carries the image
 * as base64 with the face box, plus the upper-body box for people thumbnails. Closing the window
 * stops face tracking first and then disposes the view model.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Registers the face of a thumbnail in the face watchlist: the faces found on the image,
    /// the registered persons of the AI servers, and new / add-to-existing registration.
    /// </summary>
    public partial class FaceRegistrationControl : Window
    {
        private readonly FaceRegistrationViewModel _ViewModel;

        public FaceRegistrationControl(string cameraId, BaseThumbnail thumbnail, List<string> aiServers)
        {
            InitializeComponent();
            _ViewModel = new FaceRegistrationViewModel(cameraId, CreateDetectItem(thumbnail));
            // The server list is applied before DataContext is set, so the first binding pass
            // already sees it.
            _ViewModel.ConditionSearchModel.InitializeMultiAIServers(aiServers);
            DataContext = _ViewModel;
        }

        /// <summary>The image and the face/upper-body boxes the detection works on.</summary>
        private static DetectFaceThumbnailItem CreateDetectItem(BaseThumbnail thumbnail)
        {
            // A null thumbnail gives an item with no image, Face as its source type and neither
            // box filled.
            var item = new DetectFaceThumbnailItem
            {
                Base64Thumbnail = thumbnail?.ThumbnailBase64,
                SourceType = thumbnail is PeopleThumbnail ? Constants.SystemType.People : Constants.SystemType.Face
            };
            // Face and people thumbnails both carry the face box as strings; only people
            // thumbnails add the numeric upper-body box.
            if (thumbnail is FaceThumbnail face)
            {
                item.FaceCoordinateXStr = face.FaceCoordinateXStr;
                item.FaceCoordinateYStr = face.FaceCoordinateYStr;
                item.FaceWidthStr = face.FaceWidthStr;
                item.FaceHeightStr = face.FaceHeightStr;
            }
            else if (thumbnail is PeopleThumbnail people)
            {
                item.FaceCoordinateXStr = people.FaceCoordinateXStr;
                item.FaceCoordinateYStr = people.FaceCoordinateYStr;
                item.FaceWidthStr = people.FaceWidthStr;
                item.FaceHeightStr = people.FaceHeightStr;
                item.UpperBodyCoordinateX = people.UpperbodyCoordinateX;
                item.UpperBodyCoordinateY = people.UpperbodyCoordinateY;
                item.UpperBodyWidth = people.UpperbodyWidth;
                item.UpperBodyHeight = people.UpperbodyHeight;
            }
            return item;
        }

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single click starts a drag, so a double click on the header does not move the
            // window.
            if (e.ClickCount == 1)
            {
                DragMove();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Tracking is stopped before disposal, while the view model is still usable.
            _ViewModel.StopFaceTracking();
            _ViewModel.Dispose();
        }
    }
}
