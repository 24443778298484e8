/*
 * A WPF control that lets the user choose one image, either from a file dialog or by drag and
 * drop. It rejects images narrower than 100 pixels for People or 113 for Vehicle. For an accepted
 * image it resets the shared view model and its own visuals, then raises OnSelectPhoto with the
 * path, canvas and rectangle so a subscriber can load the image. Slider zoom and left-drag panning
 * both act on a scale-then-translate TransformGroup on ImageViewbox. State is shared only when
 * DataContext is exactly NewRegistrationViewModel, whose IsGettingFaceDetect flag blocks reset,
 * clearing and panning.
 */
using DraroDex.Plugins.OSS.Common.Helper;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using Microsoft.VisualBasic;
using Constants = DraroDex.Plugins.OSS.Common.Constants;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Interaction logic for PeopleUploadPhotoControl
    /// </summary>
    public partial class PeopleUploadPhotoControl : UserControl, IDisposable
    {
        /// <summary>
        /// Zoom anchor in ImageViewbox's local coordinates; every slider change sets it to
        /// (190,144) and keeps that point fixed on screen while the scale changes.
        /// </summary>
        private Point _RelativePoint;
        /// <summary>
        /// Picks the minimum pixel width and the "no detected" label text; it starts as People.
        /// </summary>
        private Constants.SystemType _UploadType { get; set; } = Constants.SystemType.People;

        /// <summary>
        /// Mouse position, relative to this control, at which the current pan started.
        /// </summary>
        private Point _StartPoint;
        /// <summary>
        /// Translate offset at the start of a pan; each mouse move adds the mouse delta to this
        /// value.
        /// </summary>
        private Point _Origin;



        public delegate void OnHandleUploadPhotoCancelEventHandler();
        public delegate void OnHandleUploadPhotoSelectEventHandler();
        /// <summary>
        /// The subscriber receives the full file path rather than a decoded bitmap, together with
        /// this control's canvas and selection rectangle to draw into.
        /// </summary>
        public delegate void OnSelectPhotoEventHandler(string imageFile, Canvas canvas, Rectangle rectangle);
        public delegate void OnSuitableExampleClosingEventHandler();

        /// <summary>
        ///     Occurs when [on handle upload photo cancel].
        /// </summary>
        public event OnHandleUploadPhotoCancelEventHandler OnHandleUploadPhotoCancel;

        /// <summary>
        ///     Occurs when [on handle upload photo select].
        /// </summary>
        public event OnHandleUploadPhotoSelectEventHandler OnHandleUploadPhotoSelect;

        /// <summary>
        ///     Occurs when [on select photo].
        /// </summary>
        public event OnSelectPhotoEventHandler OnSelectPhoto;

        /// <summary>
        ///     Occurs when [on suitable example closing].
        /// </summary>
        public event OnSuitableExampleClosingEventHandler OnSuitableExampleClosing;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PeopleUploadPhotoControl" /> class.
        /// </summary>
        public PeopleUploadPhotoControl()
        {
            InitializeComponent();

            // Children apply in order, scaling first and then translating, so translate values are
            // in unscaled screen units. GetScaleTransform and GetTranslateTransform cast
            // RenderTransform to TransformGroup and find each child by type, so any other
            // RenderTransform makes them throw.
            TransformGroup group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new TranslateTransform());
            ImageViewbox.RenderTransform = group;
            // With the origin at the top-left, scaling alone would move the image away from the
            // anchor, which is why Slider_ValueChanged recomputes the translation.
            ImageViewbox.RenderTransformOrigin = new Point(0.0, 0.0);

            //// Enable drag & drop
            PreviewDragOver += File_PreviewDragOver;
            // PreviewDragOver decides whether a drag is accepted, and Drop repeats the checks
            // before loading the file.
            Drop += File_DragDrop;
        }



        /// <summary>
        ///  Shows the suitable example window
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void ImageGuidelines_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A new window is created on each click and shown modally, so this handler does not
            // return until that window closes.
            PeopleSuitableExampleControl peopleSuitableExample = new PeopleSuitableExampleControl();
            peopleSuitableExample.Closing += SuitableExampleClosing;
            // The main window stops taking clicks until SuitableExampleClosing sets this back to
            // true.
            Application.Current.MainWindow.IsHitTestVisible = false;
            // The owner is the main window's own Owner, the same handle the file dialog uses.
            peopleSuitableExample.Owner = Application.Current.MainWindow.Owner;
            peopleSuitableExample.Focus();
            peopleSuitableExample.ShowDialog();
        }



        /// <summary>
        /// Uploads the file click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void UploadFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
                open.RestoreDirectory = true;

                open.Filter = "Image Files (*.bmp;*.jpg;*.jpeg,*.png)|*.BMP;*.JPG;*.JPEG;*.PNG";

                // Any exception from showing the dialog or decoding the file lands in the catch
                // below, where it is only logged.
                if (open.ShowDialog((System.Windows.Forms.IWin32Window)Application.Current.MainWindow.Owner) == System.Windows.Forms.DialogResult.OK)
                {
                    // The bitmap is decoded only to read PixelWidth, and height is never checked.
                    // Freezing makes it read-only.
                    BitmapImage temp = new BitmapImage();
                    temp.BeginInit();
                    temp.UriSource = new Uri(open.FileName);
                    temp.Rotation = Rotation.Rotate0;
                    temp.EndInit();
                    temp.Freeze();

                    // Example: a People photo 80 pixels wide shows the message formatted with 80
                    // and 100, then returns before anything is reset or raised.
                    if (_UploadType == Constants.SystemType.People && temp.PixelWidth < 100)
                    {
                        Utilities.ShowDialog(new MessageBoxView(
                          string.Format(Properties.Resources.ImageQualityDetectMessage, temp.PixelWidth,
                              100), string.Empty,
                          Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    // Vehicle images use the wider minimum of 113 pixels, so a 110-pixel image is
                    // rejected here but would pass as People.
                    if (_UploadType == Constants.SystemType.Vehicle && temp.PixelWidth < 113)
                    {
                        Utilities.ShowDialog(new MessageBoxView(
                          string.Format(Properties.Resources.ImageQualityDetectMessage, temp.PixelWidth,
                              113), string.Empty,
                          Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    // Like a drop, this path resets the view model, the rectangle and the
                    // transforms before raising OnSelectPhoto.
                    if (!ResetForNewPhoto())
                    {
                        // While face detection runs, the chosen file is dropped silently and the
                        // user sees no message.
                        return;
                    }

                    OnSelectPhoto?.Invoke(open.FileName, imageCanvas, imageRecTangle);
                }
            }
            catch (Exception ex)
            {
                // The user gets no dialog for this failure; only the full exception text is
                // logged.
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod()?.Name);
            }
        }



        /// <summary>
        ///     Handles the PreviewDragOver event of the control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void File_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Handled set here can be set back to false below when exactly one image file is
            // dragged. The bounds check therefore only holds when the drop list is empty.
            if (e.GetPosition(PanelImage).X > imageCanvas.Width || e.GetPosition(PanelImage).Y > imageCanvas.Height || e.GetPosition(PanelImage).X < 0 || e.GetPosition(PanelImage).Y < 0)
            {
                e.Handled = true;
            }
            var fileDrop = ((DataObject)e.Data).GetFileDropList();
            if (fileDrop != null && fileDrop.Count == 1)
            {
                var fileName = fileDrop[0];
                // Lowercasing makes the test case-insensitive, so "PHOTO.JPG" passes. The four
                // extensions match the file dialog filter.
                if (fileName.ToLower().EndsWith(".bmp") || fileName.ToLower().EndsWith(".jpg") || fileName.ToLower().EndsWith(".jpeg") || fileName.ToLower().EndsWith(".png"))
                {
                    // Leaves Effects as WPF set them, so the drop is allowed to proceed.
                    e.Handled = false;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
            else if (fileDrop != null && fileDrop.Count > 1)
            {
                // Dragging more than one file is refused even if every file is an image.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        ///  Handles the DragDrop event of the File control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragEventArgs" /> instance containing the event data.</param>
        private void File_DragDrop(object sender, DragEventArgs e)
        {
            // Drop repeats the count and extension checks because it can fire even where
            // PreviewDragOver did not refuse the drag.
            var fileDrop = ((DataObject)e.Data).GetFileDropList();
            if (fileDrop != null && fileDrop.Count == 1)
            {
                var filename = fileDrop[0];

                if (filename.ToLower().EndsWith(".bmp") || filename.ToLower().EndsWith(".jpg") || filename.ToLower().EndsWith(".jpeg") || filename.ToLower().EndsWith(".png"))
                {
                    // Check image quality 
                    BitmapImage temp = new BitmapImage();
                    // A file with an image extension that fails to decode is logged, and the drop
                    // is refused with no message shown.
                    try
                    {
                        temp.BeginInit();
                        temp.UriSource = new Uri(filename);
                        temp.Rotation = Rotation.Rotate0;
                        temp.EndInit();
                        temp.Freeze();
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod()?.Name);
                        e.Handled = true;
                        e.Effects = DragDropEffects.None;
                        return;
                    }

                    // The same width rules as the file dialog path apply: 100 pixels for People
                    // and 113 for Vehicle. A rejected drop also has its effect set to None.
                    if (_UploadType == Constants.SystemType.People && temp.PixelWidth < 100)
                    {
                        Utilities.ShowDialog(new MessageBoxView(
                          string.Format(Properties.Resources.ImageQualityDetectMessage, temp.PixelWidth,
                              100), string.Empty,
                          Constants.MessageLayoutType.OKLayout));
                        e.Handled = true;
                        e.Effects = DragDropEffects.None;
                        return;
                    }

                    if (_UploadType == Constants.SystemType.Vehicle && temp.PixelWidth < 113)
                    {
                        Utilities.ShowDialog(new MessageBoxView(
                          string.Format(Properties.Resources.ImageQualityDetectMessage, temp.PixelWidth,
                              113), string.Empty,
                          Constants.MessageLayoutType.OKLayout));
                        e.Handled = true;
                        e.Effects = DragDropEffects.None;
                        return;
                    }

                    if (!ResetForNewPhoto())
                    {
                        // While face detection runs, the drop is ignored without changing Effects.
                        return;
                    }

                    OnSelectPhoto?.Invoke(filename, imageCanvas, imageRecTangle);
                }
                else
                {
                    e.Handled = true;
                    e.Effects = DragDropEffects.None;
                }
            }
            else
            {
                // A drop list with zero files falls through here and does nothing.
                if (fileDrop.Count > 1)
                {
                    e.Handled = true;
                    e.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Resets the view model, the rectangle and the transforms for a newly chosen photo. Returns
        /// false, and resets nothing, while face detection runs.
        /// </summary>
        private bool ResetForNewPhoto()
        {
            // The check is an exact type match, so a subclass of NewRegistrationViewModel leaves
            // the view model untouched, while the control's own visuals below are still reset.
            if (DataContext != null && DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                var vm = (NewRegistrationViewModel)DataContext;

                // While face detection runs, the new photo is ignored entirely: no reset and no
                // OnSelectPhoto.
                if (vm.IsGettingFaceDetect)
                {
                    return false;
                }

                vm.ResetEyeMask();
                vm.IsCheckArea = false;
                // A fresh empty collection is assigned instead of clearing the old one.
                vm.DetectImageData = new ObservableCollection<DetectObject>();
                // ZoomValue 7 and ZoomImage 0.5 must stay consistent, since (7 - 2) / 10 =
                // 0.5. Otherwise the first slider move after a new photo computes a wrong step.
                vm.ZoomValue = 7;
                vm.ZoomImage = 0.5;
                vm.TotalDetectedFace = 0;
                vm.CanRotateImage = false;
                // With PreviewImage null, ImageViewbox_MouseMove refuses to pan until a new
                // preview is set.
                vm.PreviewImage = null;
                vm.RectangleWidth = 0;
                vm.RectangleHeight = 0;
            }

            // Collapses the selection rectangle and moves it back to the canvas origin.
            imageRecTangle.Width = 0;
            imageRecTangle.Height = 0;
            Canvas.SetLeft(imageRecTangle, 0);
            Canvas.SetTop(imageRecTangle, 0);

            lblSelectedImageRespondingMessage.Text = string.Empty;

            // A new group replaces the old one, dropping any previous zoom and pan, so the scale
            // goes back to 1 and the offset to 0.
            TransformGroup group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new TranslateTransform());
            ImageViewbox.RenderTransform = group;
            ImageViewbox.RenderTransformOrigin = new Point(0.0, 0.0);
            SetDefaultOriginalImage();
            return true;
        }

        /// <summary>
        /// Clears the button click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            ClearUploadPhoto();
        }

        /// <summary>
        ///     Clears the upload photo.
        /// </summary>
        public void ClearUploadPhoto()
        {
            // Unlike ResetForNewPhoto, this also sets PhotoSimilarity to 1 and restores the "no
            // detected" labels. It leaves IsCheckArea and the rectangle's position unchanged.
            // During face detection it returns without telling the caller.
            if (DataContext != null && DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                var vm = (NewRegistrationViewModel)DataContext;

                if (vm.IsGettingFaceDetect)
                {
                    return;
                }

                vm.ResetEyeMask();
                vm.DetectImageData = new ObservableCollection<DetectObject>();
                vm.ZoomValue = 7;
                vm.ZoomImage = 0.5;
                vm.PhotoSimilarity = 1;
                vm.TotalDetectedFace = 0;
                vm.CanRotateImage = false;
                vm.PreviewImage = null;
                vm.RectangleWidth = 0;
                vm.RectangleHeight = 0;
            }

            imageRecTangle.Width = 0;
            imageRecTangle.Height = 0;
            lblSelectedImageRespondingMessage.Text = string.Empty;

            // All three labels get the same text, chosen by _UploadType.
            if (_UploadType.Equals(Constants.SystemType.People))
            {
                lblNoDetected1.Text = Properties.Resources.NoPeopleDetected;
                lblNoDetected2.Text = Properties.Resources.NoPeopleDetected;
                lblNoDetected3.Text = Properties.Resources.NoPeopleDetected;
            }
            else
            {
                lblNoDetected1.Text = Properties.Resources.NoVehicleDetected;
                lblNoDetected2.Text = Properties.Resources.NoVehicleDetected;
                lblNoDetected3.Text = Properties.Resources.NoVehicleDetected;
            }

            TransformGroup group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new TranslateTransform());
            ImageViewbox.RenderTransform = group;
            ImageViewbox.RenderTransformOrigin = new Point(0.0, 0.0);
            SetDefaultOriginalImage();
        }

        /// <summary>
        ///     Rotate image control
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void RotateImage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext != null && DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                var vm = (NewRegistrationViewModel)DataContext;

                // The face count is zeroed before RotateImage runs.
                vm.TotalDetectedFace = 0;
                vm.RotateImage();
            }
        }

        /// <summary>
        /// Suitable Example control closing event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void SuitableExampleClosing(object sender, CancelEventArgs e)
        {
            // Undoes the hit-test block set in ImageGuidelines_PreviewMouseDown, then tells
            // subscribers the guidelines window is closing.
            Application.Current.MainWindow.IsHitTestVisible = true;
            OnSuitableExampleClosing?.Invoke();
        }

        /// <summary>
        ///     Handles the ValueChanged event of the Slider control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (DataContext != null && DataContext.GetType() == typeof(NewRegistrationViewModel))
                {
                    var vm = (NewRegistrationViewModel)DataContext;
                    // While the view model sets this flag, slider moves change neither the
                    // transforms nor ZoomImage.
                    if (vm.IsSliderValueChanged)
                    {
                        return;
                    }

                    // Maps the slider to a zoom level: slider 7 gives 0.5, slider 3 gives 0.1, and
                    // slider 9 gives 0.7.
                    double valueSlider = Convert.ToDouble(SliderImage.Value - 2) / 10;

                    int intCalZoom = 0;
                    ScaleTransform zoom = GetScaleTransform(ImageViewbox);
                    TranslateTransform translate = GetTranslateTransform(ImageViewbox);

                    double nImageWidth = SelectedImage.ActualWidth;
                    // A zero actual size means the image has not been laid out yet. The method
                    // then returns before changing anything, ZoomImage included.
                    double nImageHeight = SelectedImage.ActualHeight;

                    // Prevent exception
                    if (nImageWidth == 0 || nImageHeight == 0) return;

                    double oldScale = 0.2;

                    if (vm.ZoomImage > 0)
                    {
                        // The step count is rounded to absorb floating error, and the ternary
                        // amounts to intCalZoom times 0.2. Example: ZoomImage 0.5 and slider 9
                        // give round(2.0) = 2 and a step of +0.4. Slider 6 gives -1 and a step of
                        // -0.2.
                        intCalZoom = (int)Math.Round((valueSlider - vm.ZoomImage) * 10);
                        oldScale = (intCalZoom > 0) ? Math.Abs(intCalZoom) * 0.2 : -Math.Abs(intCalZoom) * 0.2;
                    }
                    else if ((vm.ZoomImage == 0) && (valueSlider == 0.1))
                    {
                        // Reached when ZoomImage is 0 and the slider sits at 3, which adds one
                        // step of 0.2.
                        oldScale = 0.2;
                    }
                    else
                    {
                        // Covers a ZoomImage at or below zero in any other case: one step of +0.2
                        // above slider 7, otherwise -0.2.
                        oldScale = (valueSlider > 0.5) ? 0.2 : -0.2;
                    }

                    _RelativePoint = new Point(190, 144);

                    // This is the anchor's screen position before rescaling. Example: scale 1 and
                    // translate 0 give (190,144). A new scale of 1.4 then makes translate 190 -
                    // 266 = -76 and 144 - 201.6 = -57.6, so the anchor does not move.
                    double absX = _RelativePoint.X * zoom.ScaleX + translate.X;
                    double absY = _RelativePoint.Y * zoom.ScaleY + translate.Y;

                    // At the minimum scale of 0.125, any zoom-in jumps straight to 0.2 instead of
                    // 0.125 plus the step.
                    if (zoom.ScaleX == 0.125 && oldScale > 0)
                    {
                        zoom.ScaleX = 0.2;
                        zoom.ScaleY = 0.2;
                    }
                    else
                    {
                        zoom.ScaleX += oldScale;
                        zoom.ScaleY += oldScale;
                    }

                    // Scales below 0.125 are clamped up, and others are rounded to three decimals.
                    // Example: 0.2 - 0.2 = 0 becomes 0.125.
                    zoom.ScaleX = zoom.ScaleX < 0.125 ? 0.125 : Math.Round(zoom.ScaleX, 3, MidpointRounding.AwayFromZero);
                    zoom.ScaleY = zoom.ScaleY < 0.125 ? 0.125 : Math.Round(zoom.ScaleY, 3, MidpointRounding.AwayFromZero);

                    // Scales above 8 are capped, so the scale always stays within 0.125 to 8.
                    zoom.ScaleX = zoom.ScaleX > 8 ? 8 : Math.Round(zoom.ScaleX, 3, MidpointRounding.AwayFromZero);
                    zoom.ScaleY = zoom.ScaleY > 8 ? 8 : Math.Round(zoom.ScaleY, 3, MidpointRounding.AwayFromZero);

                    // The translation is worked out from the clamped scale, so the anchor stays
                    // fixed even when a clamp limited the step.
                    translate.X = absX - _RelativePoint.X * zoom.ScaleX;
                    translate.Y = absY - _RelativePoint.Y * zoom.ScaleY;

                    // The slider-derived level is stored, not the actual scale, and the next step
                    // is measured from this value.
                    vm.ZoomImage = valueSlider;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the full stack trace.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod()?.Name);
            }
        }

        /// <summary>
        /// First throws if the group has no ScaleTransform. Both finders depend on the group built
        /// in the constructor, ResetForNewPhoto or ClearUploadPhoto.
        /// </summary>
        private ScaleTransform GetScaleTransform(UIElement element)
        {
            return (ScaleTransform)((TransformGroup)element.RenderTransform)
                            .Children.First(tr => tr is ScaleTransform);
        }
        private TranslateTransform GetTranslateTransform(UIElement element)
        {
            return (TranslateTransform)((TransformGroup)element.RenderTransform)
                            .Children.First(tr => tr is TranslateTransform);
        }


        /// <summary>
        /// Set Original Image position
        /// </summary>
        public void SetDefaultOriginalImage()
        {
            // Resets only the pan offset; the current zoom scale is kept.
            var translate = GetTranslateTransform(ImageViewbox);
            translate.X = 0;
            translate.Y = 0;
        }


        /// <summary>
        /// Viewbox Image Left mouse down
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void ImageViewbox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext != null && DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                if (((NewRegistrationViewModel)DataContext).IsGettingFaceDetect)
                {
                    return;
                }

                TranslateTransform transform = GetTranslateTransform(ImageViewbox);
                // The position is measured against this control, not ImageViewbox, because the
                // viewbox itself moves while panning and would skew the delta.
                _StartPoint = e.GetPosition(this);
                _Origin = new Point(transform.X, transform.Y);

                Cursor = Cursors.ScrollAll;
                // Capturing the mouse keeps MouseMove events coming when the cursor leaves the
                // viewbox mid-drag.
                ImageViewbox.CaptureMouse();
                e.Handled = true;
            }
        }


        /// <summary>
        /// Move UI Image with Left Mouse
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void ImageViewbox_MouseMove(object sender, MouseEventArgs e)
        {
            if (DataContext != null && DataContext.GetType() == typeof(NewRegistrationViewModel))
            {
                var vm = (NewRegistrationViewModel)DataContext;
                if (vm.IsGettingFaceDetect)
                {
                    return;
                }

                if (vm.PreviewImage == null) return;

                // Panning happens only between a left-button press that captured the mouse and its
                // release.
                if (!ImageViewbox.IsMouseCaptured) return;

                var transform = GetTranslateTransform(ImageViewbox);

                // Example: a start of (100,100) and a current point of (130,90) give v = (-30,10),
                // so the offset becomes the origin plus (30,-10).
                var v = _StartPoint - e.GetPosition(this);
                transform.X = _Origin.X - v.X;
                transform.Y = _Origin.Y - v.Y;
                e.Handled = true;
            }

        }

        /// <summary>
        /// Set to default Viewbox Image position
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void ImageViewbox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking recentres the image without changing the zoom.
            SetDefaultOriginalImage();
        }


        /// <summary>
        /// Viewbox Image Left mouse up
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"></param>
        private void ImageViewbox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releases capture and restores the arrow cursor even if no pan had started.
            ImageViewbox.ReleaseMouseCapture();
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        ///     Handles the Click event of the ApplyButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exceptions thrown by subscribers are logged rather than passed on.
                OnHandleUploadPhotoSelect?.Invoke();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod()?.Name);
            }
            finally
            {
                // The temporary file is deleted whether or not the subscriber succeeded.
                Utilities.DeleteTempFile();
            }
        }

        /// <summary>
        /// Selects a list item as soon as it or one of its children gains keyboard focus; sender
        /// must be a ListBoxItem for the cast to succeed.
        /// </summary>
        private void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((ListBoxItem)sender).IsSelected = true;
        }

        #region IDisposable Support

        // To detect redundant calls
        private bool disposedValue;

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Disposal only records that it happened, so later calls do nothing further and no
            // resources are released.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running for this instance once Dispose has run.
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
