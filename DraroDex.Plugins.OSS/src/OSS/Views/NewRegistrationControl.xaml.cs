/*
 * Lets the user pick a face in an image for registration. The DetectObject constructor shows that
 * object's face image with the action grid hidden. The filename constructor runs face tracking on
 * the file with a new view model as DataContext. RegisterFace writes a base64 picture to a temp
 * bitmap, shows the window modally, captures the chosen face from the view model's event, and then
 * opens the registration form. Dispose deletes fixed-name temp bitmaps and disposes the view
 * model.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views.UserControls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for NewRegistrationControl.xaml
    /// </summary>
    public partial class NewRegistrationControl : Window, IDisposable
    {
        private readonly NewRegistrationViewModel _ViewModel;

        public NewRegistrationControl(DetectObject item)
        {
            InitializeComponent();
            Title = DraroDex.Plugins.OSS.Properties.Resources.CheckTheImage;
            // The view model gets the face image, and SetImageControl hands it the canvas and
            // rectangle it draws into.
            _ViewModel = new NewRegistrationViewModel(item.FaceImage);
            _ViewModel.SetImageControl(imageCanvas, faceRecTangle);
            this.DataContext = _ViewModel;
            GridActionControl.Visibility = Visibility.Collapsed;
        }

        public NewRegistrationControl(string filename)
        {
            InitializeComponent();
            Title = Properties.Resources.DisplayTextNewRegistration;
            _ViewModel = new NewRegistrationViewModel();
            // This new view model, not _ViewModel, becomes the DataContext, so it is the one whose
            // events and disposal matter for this window.
            NewRegistrationViewModel vm = new NewRegistrationViewModel(filename, imageCanvas, Constants.SystemType.Face)
            {
                PhotoSimilarity = 1
            };
            vm.IsLoadingDetectFace = false;
            // Sets a static value shared through Utilities before tracking begins.
            Utilities.CurrentWatchlistTabIndex = 1;
            vm.TrackingImage(filename, imageCanvas, faceRecTangle);
            this.DataContext = vm;
        }

        /// <summary>
        /// Registers a face picked in an analysed picture: the picture goes through this window's
        /// face detection, and the face chosen with OK is registered in the face watchlist of the
        /// given AI servers through the registration form.
        /// </summary>
        public static void RegisterFace(string base64Image, List<string> aiServers)
        {
            // A fixed file name, so it is overwritten on every call.
            var filename = Path.Combine(Path.GetTempPath(), "analytic_face.bmp");
            DetectObject face = null;
            try
            {
                File.WriteAllBytes(filename, Convert.FromBase64String(base64Image));
                var window = new NewRegistrationControl(filename) { ShowInTaskbar = false };
                ((NewRegistrationViewModel)window.DataContext).OnHandleInsertDetectImage += item => face = item;
                Utilities.ShowDialog(window);
                // Disposes the window before deleting the temp picture, which runs the Dispose
                // cleanup and disposes the view model.
                window.Dispose();
                window.DeleteFileTemp(filename);
            }
            catch (Exception ex)
            {
                // Failures, such as a string that is not valid base64, are logged and not
                // rethrown; a face captured before the failure still reaches the form below.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            // Cancelling or closing without choosing a face leaves it null and ends registration
            // here.
            if (face == null)
            {
                return;
            }
            var viewModel = new InformationRegistrationViewModel(face);
            viewModel.CreateCategoryList(AIPluginViewModel.FaceCategories);
            viewModel.InitializeMultiAIServers(true, aiServers);
            Utilities.ShowDialog(new InformationRegistrationControl { ShowInTaskbar = false, DataContext = viewModel });
        }

        private void DeleteFileTemp(string filename)
        {
            try
            {
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        #region IDisposable Support

        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    string tempPath = Path.GetTempPath();

                    {
                        string filename = Path.Combine(tempPath, "detect_face.bmp");
                        DeleteFileTemp(filename);
                    }
                    {
                        string filename = Path.Combine(tempPath, "detect_face_select.bmp");
                        DeleteFileTemp(filename);
                    }
                    {
                        string filename = Path.Combine(tempPath, "detect_face_area.bmp");
                        DeleteFileTemp(filename);
                    }

                    // The exact type check means a DataContext of any other type, subclasses
                    // included, is left alone.
                    if (DataContext != null && DataContext.GetType() == typeof(NewRegistrationViewModel))
                    {
                        ((NewRegistrationViewModel)DataContext).Dispose();
                        DataContext = null;
                    }
                }
                // Set even when disposing is false, so later calls do nothing.
                _DisposedValue = true;
            }
        }
        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Support
    }
}
