/*
 * Shows a playback frame in a snapshot dialog and sends it, optionally cropped, to the clipboard,
 * a file or a printer. The view drives it through ICommand bindings and listens to two events.
 * RequestClose asks the view to close the window. RequestGetActualSize asks the view to push
 * canvas and displayed-image sizes into the size properties that the crop maths reads. The
 * incoming System.Drawing image is converted to a frozen WPF BitmapImage for display; if it is
 * null when the window renders, a 100 ms DispatcherTimer re-checks it on each tick. Snapshot_Click
 * picks one output: clipboard before file, and printing when neither is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.ViewModels;
using Microsoft.Win32;
using Image = System.Drawing.Image;
using Rect = System.Windows.Rect;
using Constants = DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.PlaybackDemo.ViewModels;

public class SnapshotViewModel : ViewModelBase, IDisposable
{
    #region Variable

    public event PropertyChangedEventHandler CustomPropertyChanged;

    /// <summary>
    /// Source frame passed to the constructor; may be null, in which case the timer keeps
    /// re-checking it.
    /// </summary>
    private Image _PlaybackImage;
    /// <summary>
    /// Image shown in the dialog and used for output; a crop replaces it with the cropped bitmap.
    /// </summary>
    private BitmapSource _BitmapSource;
    private bool _IsFailed;
    /// <summary>
    /// True from a crop mouse-down until mouse-up; MouseMove only resizes the selection while this
    /// is set.
    /// </summary>
    private bool _IsMouseDown;
    /// <summary>
    /// Selection anchor and size in canvas coordinates; width and height go negative when the user
    /// drags left or up from the anchor.
    /// </summary>
    private int _SelectRectTop;
    private int _SelectRectLeft;
    private int _SelectRectWidth;
    private int _SelectRectHeight;
    private DispatcherTimer _Timer;
    private bool _IsDisplayRetriveImageBorder;
    private bool _IsEnableButtonSnapshot;
    private string _LocationDisplayText;
    private bool _IsCropChecked;
    /// <summary>
    /// Clipboard is the default output, so Snapshot_Click copies to the clipboard unless this is
    /// cleared.
    /// </summary>
    private bool _IsClipboardChecked = true;
    private bool _IsFileChecked;
    /// <summary>
    /// These four sizes are set by the view, through the bound properties, when
    /// RequestGetActualSize is raised; the crop maths divides by the snapshot sizes.
    /// </summary>
    private double _CanvasActualWidth;
    private double _CanvasActualHeight;
    private double _SnapshotActualWidth;
    private double _SnapshotActualHeight;
    private string _curPosition;

    #endregion

    #region Properties

    /// <summary>
    /// Read-only for binding; the mouse handlers write the field and raise the change notification
    /// themselves.
    /// </summary>
    public int SelectRectTop => _SelectRectTop;

    public int SelectRectLeft => _SelectRectLeft;

    public int SelectRectWidth => _SelectRectWidth;

    public int SelectRectHeight => _SelectRectHeight;

    public bool IsDisplayRetriveImageBorder
    {
        get => _IsDisplayRetriveImageBorder;
        set
        {
            _IsDisplayRetriveImageBorder = value;
            OnPropertyChanged("IsDisplayRetriveImageBorder");
        }
    }

    public BitmapSource BitmapSource
    {
        get => _BitmapSource;
        set
        {
            _BitmapSource = value;
            OnPropertyChanged("BitmapSource");
        }
    }

    public bool IsEnableButtonSnapshot
    {
        get => _IsEnableButtonSnapshot;
        set
        {
            _IsEnableButtonSnapshot = value;
            OnPropertyChanged("IsEnableButtonSnapshot");
        }
    }

    public string LocationDisplayText
    {
        get => _LocationDisplayText;
        set
        {
            _LocationDisplayText = value;
            OnPropertyChanged("LocationDisplayText");
        }
    }

    public bool IsCropChecked
    {
        get => _IsCropChecked;
        set
        {
            _IsCropChecked = value;
            OnPropertyChanged("_IsCropChecked");
        }
    }

    public bool IsClipboardChecked
    {
        get => _IsClipboardChecked;
        set
        {
            _IsClipboardChecked = value;
            OnPropertyChanged("IsClipboardChecked");
        }
    }

    public bool IsFileChecked
    {
        get => _IsFileChecked;
        set
        {
            _IsFileChecked = value;
            OnPropertyChanged("IsFileChecked");
        }
    }

    public double CanvasActualWidth
    {
        get => _CanvasActualWidth;
        set
        {
            _CanvasActualWidth = value;
            OnPropertyChanged("CanvasActualWidth");
        }
    }

    public double CanvasActualHeight
    {
        get => _CanvasActualHeight;
        set
        {
            _CanvasActualHeight = value;
            OnPropertyChanged("CanvasActualHeight");
        }
    }

    public double SnapshowActualWidth
    {
        get => _SnapshotActualWidth;
        set
        {
            _SnapshotActualWidth = value;
            OnPropertyChanged("SnapshowActualWidth");
        }
    }

    public double SnapshotActualHeight
    {
        get => _SnapshotActualHeight;
        set
        {
            _SnapshotActualHeight = value;
            OnPropertyChanged("SnapshotActualHeight");
        }
    }

    public string curPosition
    {
        get => _curPosition;
        set
        {
            _curPosition = value;
            OnPropertyChanged("curPosition");
        }
    }

    #endregion

    #region Commands

    public ICommand WindowContentRenderedCommand { get; set; }

    public ICommand BrowseCommand { get; set; }

    public ICommand CancelCommand { get; set; }

    public ICommand SnapshotCommand { get; set; }

    public ICommand CanvasImageMouseDownCommand { get; set; }

    public ICommand CanvasImageMouseMoveCommand { get; set; }

    public ICommand CanvasImageMouseUpCommand { get; set; }

    public ICommand FullImageCheckedCommand { get; set; }

    public ICommand CloseCommand { get; set; }

    #endregion

    #region Constructor

    public SnapshotViewModel(Image playbackImage)
    {
        _PlaybackImage = playbackImage;
        // Setting IsEnabled to true starts the timer at once, so it ticks every 100 ms from
        // construction until a handler stops it.
        _Timer = new DispatcherTimer
        {
            IsEnabled = true,
            Interval = TimeSpan.FromMilliseconds(100)
        };
        _Timer.Tick += _Timer_Tick;
        IsDisplayRetriveImageBorder = true;
        // Writes the backing field, so no change notification is raised during construction.
        _LocationDisplayText = @"C:\Image.jpg";
        WindowContentRenderedCommand = new RelayCommand<object>(p => true, p => Snapshot_ContentRendered(p));
        BrowseCommand = new RelayCommand<object>(p => true, p => Browse_Click(p));
        CancelCommand = new RelayCommand<object>(p => true, p => Cancel_Click(p));
        SnapshotCommand = new RelayCommand<object>(p => true, p => Snapshot_Click(p));
        CanvasImageMouseUpCommand = new RelayCommand<object>(p => true, p => canvasImage_MouseUp(p));
        CanvasImageMouseDownCommand = new RelayCommand<object>(p => true, p => canvasImage_MouseDown(p));
        CanvasImageMouseMoveCommand = new RelayCommand<object>(p => true, p => canvasImage_MouseMove(p));
        FullImageCheckedCommand = new RelayCommand<object>(p => true, p => FullImage_Checked(p));
        CloseCommand = new RelayCommand<object>(p => true, p => CloseWindow());
    }

    /// <summary>
    /// Closes the window if _IsFailed is set; otherwise shows the frame, enables the snapshot
    /// button and stops once an image exists. With neither condition met the timer keeps ticking.
    /// </summary>
    private void _Timer_Tick(object sender, EventArgs e)
    {
        if (_IsFailed)
        {
            _Timer.Stop();
            CloseWindow();
        }
        else if (_PlaybackImage != null)
        {
            IsDisplayRetriveImageBorder = false;
            BitmapSource = ConvertImageToBitmapImage(_PlaybackImage);
            IsEnableButtonSnapshot = true;
            _Timer.Stop();
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Raises CustomPropertyChanged, a separate event from the change notifications that the base
    /// class OnPropertyChanged sends.
    /// </summary>
    protected virtual void RaisePropertyChanged(string propertyName)
    {
        CustomPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #region Request events

    /// <summary>
    ///     Event handler fires when ViewModel request to close
    /// </summary>
    public event EventHandler RequestClose;

    /// <summary>
    ///     Helper method that raise event do close window
    /// </summary>
    private void OnRequestClose()
    {
        RequestClose?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    ///     Close current window
    /// </summary>
    public void CloseWindow()
    {
        OnRequestClose();
    }

    /// <summary>
    ///     Event handler fires when ViewModel request get actual size
    /// </summary>
    public event EventHandler RequestGetActualSize;

    /// <summary>
    ///     Helper method to fire event get actual size
    /// </summary>
    private void OnRequestGetActualSize()
    {
        RequestGetActualSize?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    ///     Get actual size
    /// </summary>
    public void GetActualSize()
    {
        // Event invocation is synchronous, so subscribers can update the canvas and snapshot sizes
        // before Snapshot_Click reads them on the next line.
        OnRequestGetActualSize();
    }
    #endregion

    #region Actions for button

    #region WindowContentRenderedCommand

    /// <summary>
    ///     Display playbak's snapshot image
    /// </summary>
    /// <param name="e"></param>
    private void Snapshot_ContentRendered(object e)
    {
        // With no frame yet, leaves display to the timer; otherwise shows it now and stops the
        // timer so the tick handler does not convert it again.
        if (_PlaybackImage == null)
        {
            _Timer.Start();
        }
        else
        {
            var img = ConvertImageToBitmapImage(_PlaybackImage);
            BitmapSource = img;
            IsDisplayRetriveImageBorder = false;
            IsEnableButtonSnapshot = true;
            _Timer.Stop();
        }
    }

    /// <summary>
    ///     Just open save file dialog for user select location
    /// </summary>
    /// <param name="e"></param>
    private void Browse_Click(object e)
    {
        var saveFileDialog = new SaveFileDialog
        {
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
            Filter =
                @"Jpeg files (*.jpg)|*.jpg| Bitmap files (*.bmp)|*.bmp|Gif Image (*.gif)|*.gif| Portable Network Graphic (PNG) files (*.png)| *.png",
            FilterIndex = 1,
            RestoreDirectory = true,
            CheckPathExists = false
        };
        // ShowDialog returns bool?, so only an explicit OK updates the path; cancelling keeps the
        // previous location.
        if (saveFileDialog.ShowDialog() == true)
            LocationDisplayText = saveFileDialog.FileName;
    }

    /// <summary>
    ///     Cancel action, close dialog
    /// </summary>
    /// <param name="e"></param>
    private void Cancel_Click(object e)
    {
        _Timer.Stop();
        CloseWindow();
    }

    /// <summary>
    ///     Snapshot image and depend on user's option, save to user location file path or just save to clipboard 
    ///     Crop options provide if user wish to crop image
    /// </summary>
    /// <param name="e"></param>
    private void Snapshot_Click(object e)
    {
        // Refreshes the size fields first, because the crop mapping below depends on the current
        // layout.
        GetActualSize();
        // Kept so a failed file save can put back the uncropped image.
        var originalBitmap = _BitmapSource;
        if (_IsCropChecked)
        {
            // A click without a drag leaves width or height at zero; the user is told to select an
            // area and the dialog stays open.
            if (_SelectRectWidth == 0 || _SelectRectHeight == 0)
            {
                var messageBox = new OSS.Views.MessageBoxView(OSS.Properties.Resources.SnapshotSelectImageArea, string.Empty, Constants.MessageLayoutType.Ok, null, true, null);
                Utilities.ShowDialog(messageBox);
                return;
            }

            // Normalises a selection dragged up or left: left 200 with width -50 becomes left 150
            // with width 50.
            var selectLeft = Math.Min(_SelectRectLeft, _SelectRectLeft + _SelectRectWidth);
            var selectTop = Math.Min(_SelectRectTop, _SelectRectTop + _SelectRectHeight);
            var selectWidth = Math.Abs(_SelectRectWidth);
            var selectHeight = Math.Abs(_SelectRectHeight);
            // The image is centred in the canvas, so half the spare width is subtracted before
            // scaling to bitmap units. Canvas 800, shown width 600, bitmap width 1200, selection
            // left 250: (250 - 100) / 600 * 1200 = 300.
            var __SelectrectLeft = (int)((selectLeft - (_CanvasActualWidth - _SnapshotActualWidth) / 2) / _SnapshotActualWidth * _BitmapSource.Width);
            var __SelectRectTop = (int)((selectTop - (_CanvasActualHeight - _SnapshotActualHeight) / 2) / _SnapshotActualHeight * _BitmapSource.Height);
            var __SelectRectWidth = (int)(selectWidth / _SnapshotActualWidth * _BitmapSource.Width);
            var __SelectRectHeight = (int)(selectHeight / _SnapshotActualHeight * _BitmapSource.Height);
            // Clips the rectangle to the bitmap. A left of -20 with width 100 gives min(80,
            // PixelWidth) - 0 = 80, and the next lines move the left edge to 0.
            __SelectRectWidth = Math.Min(__SelectrectLeft + __SelectRectWidth, _BitmapSource.PixelWidth) - Math.Max(__SelectrectLeft, 0);
            __SelectRectHeight = Math.Min(__SelectRectTop + __SelectRectHeight, _BitmapSource.PixelHeight) - Math.Max(__SelectRectTop, 0);
            __SelectrectLeft = Math.Max(__SelectrectLeft, 0);
            __SelectRectTop = Math.Max(__SelectRectTop, 0);
            // A selection lying wholly in the margin around the image clips to a non-positive size
            // and is rejected like an empty one.
            if (__SelectRectWidth <= 0 || __SelectRectHeight <= 0)
            {
                var messageBox = new OSS.Views.MessageBoxView(OSS.Properties.Resources.SnapshotSelectImageArea, string.Empty, Constants.MessageLayoutType.Ok, null, true, null);
                Utilities.ShowDialog(messageBox);
                return;
            }

            // Assigns the field directly, without change notification, so the outputs below use
            // the cropped bitmap.
            _BitmapSource = new CroppedBitmap(_BitmapSource,
                new Int32Rect(__SelectrectLeft, __SelectRectTop, __SelectRectWidth, __SelectRectHeight));
        }

        // Clipboard wins over file when both flags are set; the window closes after the
        // confirmation message.
        if (_IsClipboardChecked)
        {
            if (_BitmapSource == null) return;
            Clipboard.SetImage(_BitmapSource);
            var messageBox = new OSS.Views.MessageBoxView(OSS.Properties.Resources.ImageSavedClipboard, string.Empty, Constants.MessageLayoutType.Ok, null, false, null);
            Utilities.ShowDialog(messageBox);
        }
        
        else if (_IsFileChecked)
        {
            try
            {
                if (_BitmapSource != null)
                {
                    // FileMode.Create truncates an existing file; the frame is always encoded as
                    // PNG.
                    using (var fileStream = new FileStream(_LocationDisplayText, FileMode.Create))
                    {
                        var bitmapImage = new PngBitmapEncoder();
                        bitmapImage.Frames.Add(BitmapFrame.Create(_BitmapSource));
                        bitmapImage.Save(fileStream);
                    }
                }

                var messageBoxView = new OSS.Views.MessageBoxView($"{OSS.Properties.Resources.SaveSnapshotMessage}", string.Empty, Constants.MessageLayoutType.Ok, null, false, null);
                Utilities.ShowDialog(messageBoxView);
            }
            catch
            {
                // Any failure, including a bad path, restores the pre-crop image and returns
                // without closing, so the user can pick another location and retry.
                _BitmapSource = originalBitmap;
                var messageBoxView = new OSS.Views.MessageBoxView(OSS.Properties.Resources.ErrorSavingFile2, string.Empty, Constants.MessageLayoutType.Ok, null, true, null);
                Utilities.ShowDialog(messageBoxView);
                return;
            }
        }
        else
        {
            PrintImage();
        }

        // Reached only after a successful output or a print attempt; stops the timer so it cannot
        // close the window again, then asks the view to close.
        _Timer.Stop();
        OnRequestClose();
    }

    /// <summary>
    ///     Initialize selected rectangle mouse down, when user hold left mouse button
    /// </summary>
    /// <param name="param"></param>   
    private void canvasImage_MouseDown(object param)
    {
        // Selection is tracked only in crop mode; with crop off a mouse-down does not start a
        // drag.
        if (_IsCropChecked == false) return;
        // The command parameter must be an ObjectEventParameter carrying the Canvas and
        // MouseButtonEventArgs; any other value makes these casts throw.
        ObjectEventParameter obj = (ObjectEventParameter)param;
        Canvas mouseDownPanel = (Canvas)obj.Param;
        MouseButtonEventArgs mouseDownEvent = (MouseButtonEventArgs)obj.EventArgs;
        var mouseDownPos = mouseDownEvent.GetPosition(mouseDownPanel);
        // Resets the size so each press starts a new selection anchored at the press point.
        _SelectRectWidth = 0;
        _SelectRectHeight = 0;
        _SelectRectTop = (int)mouseDownPos.Y;
        _SelectRectLeft = (int)mouseDownPos.X;
        OnPropertyChanged("SelectRectWidth");
        OnPropertyChanged("SelectRectHeight");
        OnPropertyChanged("SelectRectTop");
        OnPropertyChanged("SelectRectLeft");
        _IsMouseDown = true;
    }

    /// <summary>
    ///     To define size of selected rectangle area while user move the mouse
    /// </summary>
    /// <param name="param"></param>
    private void canvasImage_MouseMove(object param)
    {
        if (_IsMouseDown == false) return;
        ObjectEventParameter obj = (ObjectEventParameter)param;
        Canvas mouseMovePanel = (Canvas)obj.Param;
        MouseEventArgs mouseMoveEvent = (MouseEventArgs)obj.EventArgs;
        var mouseMovePos = mouseMoveEvent.GetPosition(mouseMovePanel);
        // Size is relative to the anchor, so dragging from X 200 back to X 150 gives width -50;
        // Snapshot_Click normalises the sign later.
        _SelectRectWidth = (int)(mouseMovePos.X - _SelectRectLeft);
        _SelectRectHeight = (int)(mouseMovePos.Y - _SelectRectTop);
        OnPropertyChanged("SelectRectWidth");
        OnPropertyChanged("SelectRectHeight");
    }

    /// <summary>
    ///     Flag set as mouse up
    /// </summary>
    /// <param name="e"></param>
    private void canvasImage_MouseUp(object e)
    {
        // Ends the drag regardless of crop mode; the last width and height stay as the selection.
        _IsMouseDown = false;
    }


    /// <summary>
    ///     Hide select rectangle area while user click whole image radio button
    /// </summary>
    /// <param name="e"></param>
    private void FullImage_Checked(object e)
    {
        // Clears only a selection with both sizes positive; one dragged up or left keeps its
        // negative size.
        if (_SelectRectWidth > 0 && _SelectRectHeight > 0)
        {
            _SelectRectWidth = 0;
            _SelectRectHeight = 0;
            OnPropertyChanged("SelectRectWidth");
            OnPropertyChanged("SelectRectHeight");
        }
    }

    #endregion

    /// <summary>
    ///     Convert image to bitmap image
    /// </summary>
    /// <param name="img"></param>
    /// <returns></returns>
    private BitmapImage ConvertImageToBitmapImage(Image img)
    {
        // On failure the exception is logged and this BitmapImage is still returned to the caller.
        var image = new BitmapImage();
        try
        {
            image.BeginInit();

            MemoryStream memoryStream = new MemoryStream();
            // Round-trips the GDI+ image through an in-memory BMP that becomes the BitmapImage
            // stream source; seeking back to 0 lets the decoder read it from the start.
            img.Save(memoryStream, ImageFormat.Bmp);

            memoryStream.Seek(0, SeekOrigin.Begin);
            image.StreamSource = memoryStream;
            image.EndInit();
            // Freezing makes the bitmap read-only and usable from threads other than the one that
            // created it.
            image.Freeze();
        }
        catch (Exception ex)
        {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
        }

        return image;
    }

    /// <summary>
    /// Print image
    /// </summary>
    private void PrintImage()
    {
        BitmapSource image = _BitmapSource;
        // Nothing to print without an image; Snapshot_Click still closes the window afterwards.
        if (image == null) return;
        PrintDialog printDialog = new PrintDialog();
        // Prints only when the user confirms the print dialog.
        if (printDialog.ShowDialog() == true)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            // Draws the bitmap at its own size at the top-left of a visual, which PrintVisual then
            // sends to the chosen printer.
            drawingContext.DrawImage(_BitmapSource, new Rect(0, 0, _BitmapSource.Width, _BitmapSource.Height));
            drawingContext.Close();

            printDialog.PrintVisual(drawingVisual, string.Empty);
            var messageBox = new OSS.Views.MessageBoxView(OSS.Properties.Resources.SaveSnapshotMessage, string.Empty, Constants.MessageLayoutType.Ok, null, false, null);
            Utilities.ShowMessageBox(messageBox);
        }
    }
    #endregion

    #endregion

    #region Dispose

    private bool _DisposedValue;

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
        // Nothing is released here; the flag is set on every call, whether or not disposing is
        // true.
        if (!_DisposedValue & disposing)
        {

        }

        _DisposedValue = true;
    }

    public void Dispose()
    {
        Dispose(true);
    }

    #endregion
}
