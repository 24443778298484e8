/*
 * Lets the user choose one image, through a file dialog or by dropping a single .bmp, .jpg, .jpeg
 * or .png file, and checks its pixel width against a minimum for the upload type before passing
 * the path, the canvas and the selection rectangle to whoever handles OnSelectPhoto. ImageViewbox
 * carries a TransformGroup holding one ScaleTransform and one TranslateTransform, built in the
 * constructor and rebuilt on clear. Left-drag moves the translate part, the slider changes the
 * scale part around a fixed anchor, and right-click resets the translation. Most handlers act only
 * when the DataContext is exactly a NewRegistrationViewModel, and panning and clearing do nothing
 * while its IsGettingFaceDetect is true. Opening the example dialog disables hit testing on the
 * main window until that dialog's Closing event turns it back on and raises
 * OnSuitableExampleClosing.
 */
using DraroDex.Plugins.OSS.Common.Helper;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.VisualBasic;
using Constants = DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Interaction logic for UploadPictureControl.xaml
    /// </summary>
    public partial class UploadPictureControl : Window
    {
        /// <summary>
        /// Raised from SuitableExampleClosing, after the main window has been made hit-testable
        /// again.
        /// </summary>
        public delegate void OnSuitableExampleClosingEventHandler();

        /// <summary>
        /// Receives the chosen file path, the canvas and the selection rectangle; raised only after
        /// the image has loaded and passed the minimum-width check.
        /// </summary>
        public delegate void OnSelectPhotoEventHandler(string fileName, Canvas imageCanvas, Rectangle faceRectangle);

        /// <summary>
        /// Zoom anchor in ImageViewbox coordinates, set to (190, 144) on each slider change;
        /// Slider_ValueChanged keeps this point at the same place on screen while scaling.
        /// </summary>
        private Point _RelativePoint;

        /// <summary>
        /// Window-relative mouse position when a pan starts; MouseMove subtracts the current
        /// position from it to get the drag offset.
        /// </summary>
        private Point _StartPoint;

        /// <summary>
        /// Translate X and Y at the moment the pan started, so each MouseMove sets an absolute
        /// offset instead of adding to the previous one.
        /// </summary>
        private Point _Origin;

        /// <summary>
        /// Selects the minimum pixel width (People 100, Vehicle 113, others none) and which
        /// "nothing detected" text ClearUploadPhoto puts on the labels.
        /// </summary>
        private Constants.SystemType _UploadType;

        public event OnSuitableExampleClosingEventHandler OnSuitableExampleClosing;

        public event OnSelectPhotoEventHandler OnSelectPhoto;

        public UploadPictureControl(Constants.SystemType uploadType)
        {
            InitializeComponent();

            // Both children must exist: GetScaleTransform and GetTranslateTransform cast
            // RenderTransform to TransformGroup and use First, which throws when no child of that
            // type is present. Origin (0, 0) makes scaling work from the top-left corner, which
            // the anchor math in Slider_ValueChanged relies on.
            TransformGroup group = new TransformGroup();
            ScaleTransform st = new ScaleTransform();
            group.Children.Add(st);
            TranslateTransform tt = new TranslateTransform();
            group.Children.Add(tt);
            ImageViewbox.RenderTransform = group;
            ImageViewbox.RenderTransformOrigin = new Point(0, 0);

            _UploadType = uploadType;

            // Drop handling is attached to the whole window; each handler then checks the pointer
            // position against the canvas size relative to PanelImage.
            this.Drop += new DragEventHandler(File_DragDrop);
            this.PreviewDragOver += new DragEventHandler(File_PreviewDragOver);
        }

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single click starts a window drag; a double click on the header does nothing
            // here.
            if (e.ClickCount == 1)
            {
                this.DragMove();
            }
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ImageGuidelines_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The main window stays non-hit-testable until this dialog's Closing event runs
            // SuitableExampleClosing.
            SuitableExampleControl suitableExampleControl = new SuitableExampleControl();
            suitableExampleControl.Closing += new CancelEventHandler(SuitableExampleClosing);
            Application.Current.MainWindow.IsHitTestVisible = false;
            suitableExampleControl.Owner = Application.Current.MainWindow.Owner;
            suitableExampleControl.Focus();
            Utilities.ShowDialog(suitableExampleControl);
        }

        /// <summary>
        /// Starts a pan by storing the mouse position and the current translation; nothing happens
        /// while face detection is running.
        /// </summary>
        private void ImageViewbox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                if (((NewRegistrationViewModel)this.DataContext).IsGettingFaceDetect)
                {
                    return;
                }
                TranslateTransform translateTransform = GetTranslateTransform(ImageViewbox);
                _StartPoint = e.GetPosition(this);
                _Origin = new Point(translateTransform.X, translateTransform.Y);
                this.Cursor = Cursors.ScrollAll;
                // Capturing the mouse keeps MouseMove events coming even outside the box, and
                // IsMouseCaptured is what MouseMove checks before panning.
                ImageViewbox.CaptureMouse();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resets only the translation; the current zoom scale is kept.
        /// </summary>
        private void ImageViewbox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.SetDefaultOriginalImage();
        }

        private void ImageViewbox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture ends the pan, because MouseMove returns early when the box no
            // longer holds capture.
            ImageViewbox.ReleaseMouseCapture();
            this.Cursor = Cursors.Arrow;
        }

        private void UploadFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
                {
                    RestoreDirectory = true,
                    Filter = "Image Files (*.bmp;*.jpg;*.jpeg,*.png)|*.BMP;*.JPG;*.JPEG;*.PNG"
                };
                if (openFileDialog.ShowDialog((System.Windows.Forms.IWin32Window)Application.Current.MainWindow.Owner) == System.Windows.Forms.DialogResult.OK)
                {
                    // The bitmap is loaded only to read PixelWidth. Example: a People image 80
                    // pixels wide shows the quality message with 80 and 100, and the method
                    // returns without raising OnSelectPhoto or changing the placeholders.
                    var myBitmap = new BitmapImage();
                    myBitmap.BeginInit();

                    myBitmap.UriSource = new Uri(openFileDialog.FileName);
                    myBitmap.Rotation = Rotation.Rotate0;
                    myBitmap.EndInit();
                    myBitmap.Freeze();
                    if (_UploadType == Constants.SystemType.People && myBitmap.PixelWidth < 100)
                    {
                        Utilities.ShowDialog(new MessageBoxView(string.Format(Properties.Resources.ImageQualityDetectMessage, myBitmap.PixelWidth, 100),
                                                                string.Empty,
                                                                Constants.MessageLayoutType.OKLayout));
                        return;
                    }
                    else if (_UploadType == Constants.SystemType.Vehicle && myBitmap.PixelWidth < 113)
                    {
                        Utilities.ShowDialog(new MessageBoxView(string.Format(Properties.Resources.ImageQualityDetectMessage, myBitmap.PixelWidth, 113),
                                                                string.Empty,
                                                                Constants.MessageLayoutType.OKLayout));
                        return;
                    }
                    // Subscribers are notified first, then the drag hint, the "or" text and the
                    // upload button are collapsed and the selected image is shown.
                    OnSelectPhoto?.Invoke(openFileDialog.FileName, imageCanvas, imageRecTangle);
                    SelectedImage.Visibility = Visibility.Visible;
                    imageDrag.Visibility = Visibility.Collapsed;
                    txtDrag.Visibility = Visibility.Collapsed;
                    txtOr.Visibility = Visibility.Collapsed;
                    UploadFile.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an unreadable image, is only logged with the method name;
                // the user sees no message.
                Utilities.WriteLogException(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void RotateImage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                NewRegistrationViewModel vm = (NewRegistrationViewModel)this.DataContext;
                // The detected-face count is reset to 0 before the view model rotates the image.
                vm.TotalDetectedFace = 0;
                vm.RotateImage();
            }
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            this.ClearUploadPhoto();
        }

        /// <summary>
        /// Restores the empty upload state. When detection is running it returns without touching
        /// anything; when the DataContext is another type, the view-model reset is skipped but the
        /// UI is still reset.
        /// </summary>
        public void ClearUploadPhoto()
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                NewRegistrationViewModel vm = (NewRegistrationViewModel)this.DataContext;
                if (vm.IsGettingFaceDetect)
                {
                    return;
                }

                vm.ResetEyeMask();
                vm.DetectImageData = new ObservableCollection<DetectObject>();
                vm.ZoomValue = 7;
                // 0.5 is the value Slider_ValueChanged computes for a slider value of 7, (7 - 2) /
                // 10, so the next slider change measures its step from that point.
                vm.ZoomImage = 0.5;
                vm.PhotoSimilarity = 1;
                vm.TotalDetectedFace = 0;
                vm.CanRotateImage = false;
                vm.PreviewImage = null;
                vm.RectangleWidth = 0;
                vm.RectangleHeight = 0;
            }
            SelectedImage.Visibility = Visibility.Collapsed;
            imageDrag.Visibility = Visibility.Visible;
            txtDrag.Visibility = Visibility.Visible;
            txtOr.Visibility = Visibility.Visible;
            UploadFile.Visibility = Visibility.Visible;
            imageRecTangle.Width = 0;
            imageRecTangle.Height = 0;
            lblSelectedImageRespondingMessage.Text = string.Empty;
            // The three checks are independent; for any other upload type the labels keep their
            // current text.
            if (this._UploadType.Equals(Constants.SystemType.People))
            {
                lblNoDetected1.Text = Properties.Resources.NoPeopleDetected;
                lblNoDetected2.Text = Properties.Resources.NoPeopleDetected;
                lblNoDetected3.Text = Properties.Resources.NoPeopleDetected;
            }
            if (this._UploadType.Equals(Constants.SystemType.Vehicle))
            {
                lblNoDetected1.Text = Properties.Resources.NoVehicleDetected;
                lblNoDetected2.Text = Properties.Resources.NoVehicleDetected;
                lblNoDetected3.Text = Properties.Resources.NoVehicleDetected;
            }
            if (this._UploadType.Equals(Constants.SystemType.Face))
            {
                lblNoDetected1.Text = Properties.Resources.NoFaceDeteced;
                lblNoDetected2.Text = Properties.Resources.NoFaceDeteced;
                lblNoDetected3.Text = Properties.Resources.NoFaceDeteced;
            }   

            // A new group replaces the old one, putting scale back to 1 and translation back to 0,
            // and keeps the two-child layout that GetScaleTransform and GetTranslateTransform
            // need.
            TransformGroup group = new TransformGroup();
            ScaleTransform st = new ScaleTransform();
            group.Children.Add(st);

            TranslateTransform tt = new TranslateTransform();
            group.Children.Add(tt);
            ImageViewbox.RenderTransform = group;
            ImageViewbox.RenderTransformOrigin = new Point(0, 0);


            this.SetDefaultOriginalImage();
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Detection on the selected area is left entirely to the view model.
            if (this.DataContext != null && this.DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                ((NewRegistrationViewModel)this.DataContext).SelectImageDetection();
            }
        }

        private void ImageViewbox_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                if (((NewRegistrationViewModel)this.DataContext).IsGettingFaceDetect)
                {
                    return;
                }

                // Panning happens only between a left button press on the box and its release,
                // while the box holds capture.
                if (!ImageViewbox.IsMouseCaptured) return;
                TranslateTransform translateTransform = GetTranslateTransform(ImageViewbox);
                // v is the start position minus the current one, so the new offset is the origin
                // plus the mouse movement. Example: start (100, 100), origin (10, 0), mouse now at
                // (130, 90) gives v = (-30, 10) and a translation of (40, -10).
                Vector v = _StartPoint - e.GetPosition(this);
                translateTransform.X = _Origin.X - v.X;
                translateTransform.Y = _Origin.Y - v.Y;
                e.Handled = true;
            }
        }

        private void SuitableExampleClosing(object sender, CancelEventArgs e)
        {
            // Re-enables the main window that ImageGuidelines_PreviewMouseDown disabled before
            // opening the dialog.
            Application.Current.MainWindow.IsHitTestVisible = true;
            OnSuitableExampleClosing?.Invoke();
        }

        private TranslateTransform GetTranslateTransform(UIElement element)
        {
            // Throws if RenderTransform is not a TransformGroup holding a TranslateTransform; the
            // constructor and ClearUploadPhoto always set one up.
            return (TranslateTransform)((TransformGroup)element.RenderTransform).Children.First(tr => tr is TranslateTransform);
        }

        public void SetDefaultOriginalImage()
        {
            TranslateTransform translateTransform = GetTranslateTransform(ImageViewbox);
            translateTransform.X = 0;
            translateTransform.Y = 0;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(NewRegistrationViewModel))
                {
                    NewRegistrationViewModel viewModel = (NewRegistrationViewModel)this.DataContext;
                    // When the view model raises this flag the change is ignored entirely, and
                    // ZoomImage is not updated either.
                    if (viewModel.IsSliderValueChanged)
                    {
                        return;
                    }
                    // Turns the slider value into tenths offset by 2; a slider value of 7 gives
                    // 0.5.
                    double newValue = Convert.ToDouble(this.SliderImage.Value - 2) / 10;
                    int step = 0;
                    ScaleTransform scaleTransform = GetScaleTransform(ImageViewbox);
                    TranslateTransform translateTransform = GetTranslateTransform(ImageViewbox);
                    var w = SelectedImage.ActualWidth;
                    var h = SelectedImage.ActualHeight;
                    // Before the image has been laid out there is nothing to scale; ZoomImage also
                    // stays unchanged in this case.
                    if (w == 0d || h == 0d)
                    {
                        return;
                    }
                    double scale1 = 0.2;
                    // step is the change since the previous value in tenths, and each tenth adds
                    // or removes 0.2 of scale. Example: ZoomImage 0.5 and newValue 0.7 give step 2
                    // and scale1 0.4. IIf evaluates both branches and returns 0.2 times |step|
                    // with the sign of step.
                    if (viewModel.ZoomImage > 0)
                    {
                        step = Convert.ToInt32((newValue - viewModel.ZoomImage) * 10);
                        scale1 = (double)Interaction.IIf(step > 0, Math.Abs(step) * 0.2, -Math.Abs(step) * 0.2);
                    }
                    else
                    {
                        // With no positive previous value, 0.1 zooms in by 0.2; any other value
                        // zooms in above 0.5 and out at or below it.
                        if (viewModel.ZoomImage == 0 && newValue == 0.1)
                        {
                            scale1 = 0.2;
                        }
                        else
                        {
                            scale1 = (double)Interaction.IIf(newValue > 0.5, 0.2, -0.2);
                        }
                    }

                    _RelativePoint = new Point(190, 144);
                    // With the transform origin at (0, 0), the anchor's on-screen position is
                    // point × scale + translation; it is recorded before the scale changes.
                    var x = _RelativePoint.X * scaleTransform.ScaleX + translateTransform.X;
                    var y = _RelativePoint.Y * scaleTransform.ScaleY + translateTransform.Y;
                    // At the 0.125 floor a zoom-in goes to 0.2 rather than adding scale1 to 0.125.
                    if (scaleTransform.ScaleX == 0.125 && scale1 > 0)
                    {
                        scaleTransform.ScaleX = 0.2;
                        scaleTransform.ScaleY = 0.2;
                    }
                    else
                    {
                        scaleTransform.ScaleX += scale1;
                        scaleTransform.ScaleY += scale1;
                    }

                    // Scale is clamped to the range 0.125 to 8 and rounded to three decimals,
                    // midpoints away from zero, so values such as 0.125 are matched exactly by the
                    // floor check above.
                    scaleTransform.ScaleX = (scaleTransform.ScaleX < 0.125) ? 0.125 : Math.Round(scaleTransform.ScaleX, 3, MidpointRounding.AwayFromZero);
                    scaleTransform.ScaleY = (scaleTransform.ScaleY < 0.125) ? 0.125 : Math.Round(scaleTransform.ScaleY, 3, MidpointRounding.AwayFromZero);
                    scaleTransform.ScaleX = (scaleTransform.ScaleX > 8) ? 8 : Math.Round(scaleTransform.ScaleX, 3, MidpointRounding.AwayFromZero);
                    scaleTransform.ScaleY = (scaleTransform.ScaleY > 8) ? 8 : Math.Round(scaleTransform.ScaleY, 3, MidpointRounding.AwayFromZero);

                    // Moves the image so the anchor stays where it was. Example: scale 1 and
                    // translation 0 give x = 190; after scaling to 1.4, X becomes 190 − 266 = −76.
                    translateTransform.X = x - (_RelativePoint.X * scaleTransform.ScaleX);
                    translateTransform.Y = y - (_RelativePoint.Y * scaleTransform.ScaleY);

                    // Saved so the next change can compute its step from this value.
                    viewModel.ZoomImage = newValue;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the transforms keep whatever values were
                // set before the failure.
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private ScaleTransform GetScaleTransform(UIElement element)
        {
            return (ScaleTransform)((TransformGroup)element.RenderTransform).Children.First(tr => tr is ScaleTransform);
        }

        private void File_PreviewDragOver(object sender, DragEventArgs e)
        {
            // A pointer beyond the canvas size is marked handled, although the single-image-file
            // branch below sets Handled back to false.
            if (e.GetPosition(this.PanelImage).X > imageCanvas.Width ||
                e.GetPosition(this.PanelImage).Y > imageCanvas.Height ||
                e.GetPosition(this.PanelImage).X < 0 ||
                e.GetPosition(this.PanelImage).Y < 0)
            {
                e.Handled = true;
            }
            // Assumes the drag data is a DataObject; the file list is checked for exactly one
            // entry.
            StringCollection names = ((DataObject)e.Data).GetFileDropList();
            if (names != null && names.Count == 1)
            {
                string file = names[0];
                // Extensions are compared in lower case, so .JPG and .Png are accepted as well.
                if (file.ToLower().EndsWith(".bmp") ||
                      file.ToLower().EndsWith(".jpg") ||
                      file.ToLower().EndsWith(".jpeg") ||
                      file.ToLower().EndsWith(".png"))
                {
                    e.Handled = false;
                }
                else
                {
                    // Effects None shows the no-drop cursor for non-image files and for drops of
                    // several files.
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
            else if (names != null && names.Count > 1)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void File_DragDrop(object sender, DragEventArgs e)
        {
            // Drops outside the canvas bounds relative to PanelImage are refused without reading
            // the file list.
            if (e.GetPosition(this.PanelImage).X > imageCanvas.Width ||
                e.GetPosition(this.PanelImage).Y > imageCanvas.Height ||
                e.GetPosition(this.PanelImage).X < 0 ||
                e.GetPosition(this.PanelImage).Y < 0)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                StringCollection names = ((DataObject)e.Data).GetFileDropList();
                if (names != null && names.Count == 1)
                {
                    string file = names[0];
                    if (file.ToLower().EndsWith(".bmp") ||
                        file.ToLower().EndsWith(".jpg") ||
                        file.ToLower().EndsWith(".jpeg") ||
                        file.ToLower().EndsWith(".png"))
                    {
                        // Loaded in the same way as in UploadFile_Click; if loading fails, the
                        // error is logged and the drop is ignored.
                        var myBitmap = new BitmapImage();
                        try
                        {
                            myBitmap.BeginInit();
                            myBitmap.UriSource = new Uri(file);
                            myBitmap.Rotation = Rotation.Rotate0;
                            myBitmap.EndInit();
                            myBitmap.Freeze();
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLogException(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                            return;
                        }
                        // Same minimum widths as the upload dialog path.
                        if (_UploadType == Constants.SystemType.People && myBitmap.PixelWidth < 100)
                        {
                            Utilities.ShowDialog(new MessageBoxView(string.Format(Properties.Resources.ImageQualityDetectMessage, myBitmap.PixelWidth, 100),
                                                                    string.Empty,
                                                                    Constants.MessageLayoutType.OKLayout));
                            return;
                        }
                        else if (_UploadType == Constants.SystemType.Vehicle && myBitmap.PixelWidth < 113)
                        {
                            Utilities.ShowDialog(new MessageBoxView(string.Format(Properties.Resources.ImageQualityDetectMessage, myBitmap.PixelWidth, 113),
                                                                    string.Empty,
                                                                    Constants.MessageLayoutType.OKLayout));
                            return;
                        }
                        // Unlike the file dialog path, a drop also shrinks the selection rectangle
                        // to zero and moves it to the canvas's top-left corner.
                        OnSelectPhoto?.Invoke(file, imageCanvas, imageRecTangle);
                        SelectedImage.Visibility = Visibility.Visible;
                        imageDrag.Visibility = Visibility.Collapsed;
                        txtDrag.Visibility = Visibility.Collapsed;
                        txtOr.Visibility = Visibility.Collapsed;
                        UploadFile.Visibility = Visibility.Collapsed;

                        imageRecTangle.Width = 0;
                        imageRecTangle.Height = 0;
                        Canvas.SetLeft(imageRecTangle, 0);
                        Canvas.SetTop(imageRecTangle, 0);
                    }
                    else
                    {
                        // A single file with any other extension is refused.
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                    }
                }
                else if (names.Count > 1)
                {
                    // Dropping more than one file is refused; nothing is loaded.
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
        }
    }
}
