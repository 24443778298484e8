/*
 * Shows a facility map image inside a pan-and-zoom viewbox and draws camera markers, view-range
 * wedges, name captions and location pins on a canvas over it, placed from each item's percentage
 * coordinates. Setting Map loads the bitmap and requests a redraw. Each redraw unregisters the
 * tracked canvas names, clears the canvas and rebuilds it from Map, CameraIds, FilterCameras,
 * MapItemType and the icon size category. In the camera-selection and watchlist panes a click
 * toggles one camera and a dragged rectangle checks cameras inside it, both writing IsChecked on
 * FilterCameras entries and raising OnHandleCameraItemChecked; in the playback pane only pins of
 * filtered cameras are drawn and a left drag pans. The wheel zooms about the pointer in every
 * pane, and a right click resets zoom and pan.
 */
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Interaction logic for MapContainer.xaml
    /// </summary>
    public partial class MapContainer : UserControl, IDisposable
    {
        // Map information.
        private AIMapInfo _Map;

        /// <summary>
        /// Set once by the constructor; a null argument leaves it false.
        /// </summary>
        private readonly bool _IsSelectAllCamera;

        #region Events.
        /// <summary>
        /// Signature for OnHandleCameraItemChecked: the CameraId of the FilterCameras entry and its
        /// new IsChecked value.
        /// </summary>
        public delegate void OnHandleCameraItemCheckedEventHandler(string cameraId, bool status);

        /// <summary>
        /// Raised once per matching FilterCameras entry when a click toggles a camera or a drag
        /// rectangle checks it; on a click the redraw is requested before the event fires.
        /// </summary>
        public event OnHandleCameraItemCheckedEventHandler OnHandleCameraItemChecked;
        #endregion
        #region Properties.
        // Constants.
        private const string BackgroundCameraSelected = "#5855FF";
        /// <summary>
        /// Caption background for checked cameras, parsed in SetBackgroundForCaption.
        /// </summary>
        private const string BackgroundCaption = "#333333";
        /// <summary>
        /// Pack URI of the pin image that DrawItemLocation places for filtered cameras in the
        /// playback pane.
        /// </summary>
        private const string MapPointer = "pack://application:,,,/DraroDex.Plugins.OSS;component/Resources/map_pointer.png";
        // Brush of the image item.
        private readonly Brush _ItemMouseOverBrush = Brushes.OrangeRed;
        /// <summary>
        /// White fill behind camera icons and the default caption text background; checked cameras
        /// get the colours parsed from the constants above instead.
        /// </summary>
        private readonly Brush _ItemBackgroundBrush = Brushes.White;
        /// <summary>
        /// Border brush for unchecked cameras, also used on mouse leave when the camera cannot be
        /// looked up.
        /// </summary>
        private readonly Brush _ItemBorderBrush = Brushes.Black;

        /// <summary>
        /// MapItemType
        /// </summary>
        public Constants.MapItemTypes MapItemType { get; set; } = Constants.MapItemTypes.CamSelectPane;

        /// <summary>
        /// Size category that picks the icon file suffix, the icon scale in GetIconFromFile and the
        /// caption font scale; changed through SetItemSizeIconCamera.
        /// </summary>
        private Constants.MapItemSizeCategory _ItemSizeIcon = Constants.MapItemSizeCategory.Large;

        /// <summary>
        /// Per-camera selection state, matched by CameraId and ItemID; IsChecked drives the
        /// selected colours and which pins playback shows. While null nothing counts as checked and
        /// no pins are drawn.
        /// </summary>
        public List<MapCameraItem> FilterCameras { get; set; }

        /// <summary>
        /// Background of the caption border behind its text block.
        /// </summary>
        private readonly Brush _CaptionBackgroundBrush = Brushes.White;

        /// <summary>
        /// Shared converter for the hex colour constants.
        /// </summary>
        private readonly BrushConverter _ConverterBrush = new BrushConverter();

        /// <summary>
        /// Stroke of the camera range wedges.
        /// </summary>
        private readonly Brush _CameraRangeBrush = Brushes.OrangeRed;

        /// <summary>
        /// Runs redraws; its IsBusy flag makes RedrawMapItems drop a request that arrives while one
        /// is still running.
        /// </summary>
        private readonly BackgroundWorker _BackgroundWorkerRedrawMapItems;

        /// <summary>
        /// Fraction of the marker height left as a gap between a marker's bottom edge and its
        /// caption; hovering a camera sets it to 0.22, and it takes effect at the next redraw.
        /// </summary>
        public double StartPointY { get; set; } = 0.2;

        /// <summary>
        /// Wheel position in viewbox coordinates from the last zoom step.
        /// </summary>
        private Point _RelativePoint;
        /// <summary>
        /// Pointer position, in this control's coordinates, when a playback pan started.
        /// </summary>
        private Point _Start;
        /// <summary>
        /// Translate offset at the start of a playback pan; MouseMove adds the drag distance to it.
        /// </summary>
        private Point _Origin;

        /// <summary>
        /// True from a left press in the selection panes until SelectedCameraDragEvent runs, so
        /// release and leave apply the rectangle only once.
        /// </summary>
        private bool _IsDrawSelectedCamera;
        /// <summary>
        /// Dashed rubber-band rectangle; its Width and Height stay NaN until the first drag move
        /// sizes it.
        /// </summary>
        private Rectangle _RectangleSelected;
        /// <summary>
        /// Press point of the rubber band in MapCanvas coordinates.
        /// </summary>
        private Point _StartPoint;

        // Names registered on MapCanvas, including their random suffix.
        private readonly List<string> _RegisteredNames = new List<string>();

        /// <summary>
        /// Size of the loaded bitmap in device-independent units, which equal pixel counts only at
        /// 96 DPI; GetIconFromFile scales icons from its longer side.
        /// </summary>
        public Size ImageSize { get; set; }

        /// <summary>
        /// Static, so it holds the longer image side from the most recent GetIconFromFile call of
        /// any MapContainer instance.
        /// </summary>
        public static double Delta { get; set; }

        /// <summary>
        /// Only facility items whose ItemId appears here are drawn; while null, DrawMapItems draws
        /// nothing.
        /// </summary>
        public List<string> CameraIds { get; set; }
        #endregion

        #region Constructors.
        /// <summary>
        /// Constructors.
        /// </summary>
        public MapContainer(bool? isSelectAllCamera)
        {
            // Must run first so the named XAML elements (viewbox, MapCanvas, imgMap,
            // bdProcessingIcon) exist before the code below uses them.
            InitializeComponent();

            // Dark backdrop for the area the map does not cover; ClipToBounds keeps a zoomed or
            // panned viewbox from drawing outside the control.
            this.Background = (Brush)(new BrushConverter()).ConvertFrom("#333");
            this.ClipToBounds = true;

            if (isSelectAllCamera != null)
            {
                _IsSelectAllCamera = isSelectAllCamera.Value;
            }

            // Create a TransformGroup to allow us to rotate or transform the viewbox as required.
            TransformGroup group = new TransformGroup();
            // Scale comes before translate, so the translate offset is in unscaled control units;
            // the zoom formula in MapContainer_MouseWheel and both Get...Transform helpers rely on
            // this group shape.
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new TranslateTransform());

            viewbox.RenderTransform = group;
            // Scaling about the top-left corner, which the zoom-about-pointer formula assumes.
            viewbox.RenderTransformOrigin = new Point(0.0, 0.0);

            // Cancellation is enabled, and DoWork checks CancellationPending before touching the
            // canvas.
            _BackgroundWorkerRedrawMapItems = new BackgroundWorker()
            {
                WorkerSupportsCancellation = true
            };

            _BackgroundWorkerRedrawMapItems.DoWork += _BackgroundWorkerRedrawMapItems_DoWork;
            _BackgroundWorkerRedrawMapItems.ProgressChanged += _BackgroundWorkerRedrawMapItems_ProgressChanged;
            _BackgroundWorkerRedrawMapItems.RunWorkerCompleted += _BackgroundWorkerRedrawMapItems_RunWorkerCompleted;

            // Handlers attached with += do not run for events a child has already marked handled,
            // such as a click on a camera border.
            this.MouseWheel += MapContainer_MouseWheel;
            this.MouseLeftButtonDown += MapContainer_MouseLeftButtonDown;
            this.MouseLeftButtonUp += MapContainer_MouseLeftButtonUp;
            this.MouseMove += MapContainer_MouseMove;
            this.MouseLeave += MapContainer_MouseLeave;

            // Preview phase, so a right click anywhere resets zoom and pan before children see it.
            this.PreviewMouseRightButtonDown += MapContainer_PreviewMouseRightButtonDown;
        }
        #endregion

        #region Properties.
        /// <summary>
        /// Setting the map reloads the background bitmap and then requests a redraw, which is
        /// dropped if one is already in progress.
        /// </summary>
        public AIMapInfo Map
        {
            get { return _Map; }
            set
            {
                _Map = value;

                // The bitmap loads first because it sets ImageSize, which icon sizing reads during
                // the redraw.
                LoadMapBackgroundImage();
                RedrawMapItems();
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Parses a size category name such as Small, Normal or Large, case-sensitively; an unknown
        /// name makes Enum.Parse throw. The new size applies from the next redraw.
        /// </summary>
        public void SetItemSizeIconCamera(string itemSize)
        {
            _ItemSizeIcon = (Constants.MapItemSizeCategory)Enum.Parse(typeof(Constants.MapItemSizeCategory), itemSize);
        }

        /// <summary>
        /// Changes how mouse input and the next redraw behave; it does not redraw by itself.
        /// </summary>
        public void ChangeMapItemType(Constants.MapItemTypes mapItemType)
        {
            MapItemType = mapItemType;
        }
        #endregion
        #region Private Method
        /// <summary>
        /// Redraw all map items in multithreading.
        /// </summary>
        public void RedrawMapItems()
        {
            // A request made while the worker is busy is not queued, so state changed during a
            // redraw shows only at a later redraw.
            try
            {
                if (_BackgroundWorkerRedrawMapItems.IsBusy == false)
                {
                    _BackgroundWorkerRedrawMapItems.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs on a worker thread but does all canvas work through Dispatcher.Invoke, which blocks
        /// until the UI thread has run the action; the worker mainly supplies the busy flag and the
        /// completion callback that hides the processing icon.
        /// </summary>
        private void _BackgroundWorkerRedrawMapItems_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Shows the processing indicator, which RunWorkerCompleted hides again.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        bdProcessingIcon.Visibility = Visibility.Visible;
                    }));

                    // Each name added by RegisterMapName is released from the canvas name scope
                    // before the children are cleared; names FindName no longer resolves are
                    // skipped, and a failure on one name is logged without stopping the rest.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Unregister all elements.
                        foreach (string registeredName in _RegisteredNames)
                        {
                            try
                            {
                                object elementRegistered = MapCanvas.FindName(registeredName);
                                if (elementRegistered != null && registeredName.Length > 0)
                                {
                                    MapCanvas.UnregisterName(registeredName);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                            }
                        }

                        // The list is emptied together with the scope so the next draw starts a
                        // fresh record.
                        _RegisteredNames.Clear();

                        // Children are cleared after the name pass.
                        MapCanvas.Children.Clear();

                        // Rebuilding inside the same Invoke as the clear means both happen in one
                        // UI-thread operation.
                        DrawMapItems();
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }


        private void _BackgroundWorkerRedrawMapItems_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Hides the processing indicator after each run, including runs that were cancelled or
        /// whose exceptions DoWork caught and logged.
        /// </summary>
        private void _BackgroundWorkerRedrawMapItems_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                bdProcessingIcon.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Load map graphics from data of map information.
        /// </summary>
        private void LoadMapBackgroundImage()
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // Without a map or its raw data the background is cleared and ImageSize keeps its
                // previous value.
                if (_Map == null || _Map.MapData == null)
                {
                    imgMap.Source = null;
                    return;
                }

                // Re-encodes the System.Drawing image as PNG into memory so WPF can decode it.
                _Map.MapImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                var image = new BitmapImage();

                using (ms)
                {
                    ms.Position = 0;
                    image.BeginInit();
                    image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    // OnLoad decodes the whole stream during EndInit, which is what allows the
                    // stream to be disposed right after.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = null;
                    image.StreamSource = ms;
                    image.EndInit();
                    // ImageSize is taken from the decoded bitmap in device-independent units.
                    ImageSize = new Size()
                    {
                        Height = image.Height,
                        Width = image.Width
                    };
                }
                // Freezing makes the bitmap read-only and usable from any thread.
                image.Freeze();
                imgMap.Source = image;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Draw all map items.
        /// </summary>
        private void DrawMapItems()
        {
            try
            {
                // Needs a map, its item list and CameraIds; if any is missing the canvas stays
                // empty, since DoWork has already cleared it.
                if (_Map == null || _Map.FacilityMapItems == null || CameraIds == null)
                {
                    return;
                }

                System.Drawing.Image mapImage = _Map.MapImage;
                // Counts items that reached the switch without a continue; it only adds uniqueness
                // to the range path's registered name.
                int mapIndex = 0;
                // Draw all map items.
                foreach (FacilityMapItemInfo facilityMapItem in _Map.FacilityMapItems)
                {
                    if (CameraIds == null || CameraIds.Any(x => x.Equals(facilityMapItem.ItemId)) == false)
                    {
                        continue;
                    }
                    // Calculate the actual location of the map item.
                    Point startPoint = GetItemStartPoint(facilityMapItem, mapImage);

                    // Draw camera location
                    switch (MapItemType)
                    {
                        // Playback shows only a pin, and only for items with a FilterCameras entry
                        // whose CameraId equals the item id.
                        case Constants.MapItemTypes.PlaybackPane:
                            if (FilterCameras == null)
                            {
                                break;
                            }
                            if (FilterCameras.FirstOrDefault(a => a.CameraId.Equals(facilityMapItem.ItemId.ToString())) == null)
                            {
                                break;
                            }
                            DrawItemLocation(facilityMapItem, startPoint);
                            break;
                        case Constants.MapItemTypes.CamSelectPane:
                        case Constants.MapItemTypes.PeopleWatchlistPane:
                            // Non-camera items keep mapItem null and are skipped below, so only
                            // cameras are drawn in these panes.
                            UIElement mapItem = null;
                            Size itemSize = new Size();
                            // Draw camera.
                            if (facilityMapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
                            {
                                // GetMapCamera fills itemSize with the final icon size, which the
                                // range, caption and centring below all use.
                                mapItem = GetMapCamera(facilityMapItem, ref itemSize);

                                // Draw camera range.
                                DrawCameraRange(facilityMapItem, startPoint, itemSize, mapIndex);
                            }

                            // Can not draw.
                            if (mapItem == null)
                            {
                                continue;
                            }
                            try
                            {
                                // The element Name (Camera_ab12 for id ab-12) repeats across
                                // redraws, so an 8-character Guid fragment is appended for the
                                // scope name.
                                string name = ((FrameworkElement)mapItem).Name;
                                if (name.Length > 0)
                                {
                                    RegisterMapName(name.Trim() + Guid.NewGuid().ToString().Substring(0, 8), mapItem);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                            }
                            // Draw captions.
                            DrawCaption(facilityMapItem, startPoint, itemSize);

                            // Centres the marker on the point: a 45 by 30 marker at (250, 400)
                            // gets Left 227.5 and Top 385.
                            Canvas.SetLeft(mapItem, startPoint.X - itemSize.Width / 2);
                            Canvas.SetTop(mapItem, startPoint.Y - itemSize.Height / 2);
                            // Added after its range and caption, so with default ZIndex the marker
                            // is drawn over them.
                            MapCanvas.Children.Add(mapItem);
                            break;
                    }

                    mapIndex++;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Draw camera range
        /// </summary>
        /// <param name="facilityMapItem"></param>
        /// <param name="startPoint"></param>
        /// <param name="itemSize"></param>
        private void DrawCameraRange(FacilityMapItemInfo facilityMapItem, Point startPoint, Size itemSize, int mapIndex = 0)
        {
            try
            {
                // Builds a closed wedge in local coordinates pointing along +X: for Length 90 it
                // runs from (0,0) to (90,30), arcs counterclockwise to (90,-30) on an ellipse with
                // radii 90 by about 58.06, and returns to the origin.
                PathFigure figure = new PathFigure
                {
                    StartPoint = new Point(0, 0)
                };
                LineSegment lineSegment = new LineSegment
                {
                    Point = new Point(facilityMapItem.Length, facilityMapItem.Length / 3d),
                    IsStroked = true
                };
                figure.Segments.Add(lineSegment);

                ArcSegment arcSegment = new ArcSegment()
                {
                    Point = new Point(facilityMapItem.Length, (-1 * facilityMapItem.Length) / 3d),
                    Size = new Size(facilityMapItem.Length, facilityMapItem.Length / 1.55),
                    IsLargeArc = false,
                    SweepDirection = SweepDirection.Counterclockwise,
                    IsStroked = true
                };
                figure.Segments.Add(arcSegment);

                LineSegment lineSegment1 = new LineSegment
                {
                    Point = new Point(0, 0),
                    IsStroked = true
                };
                figure.Segments.Add(lineSegment1);

                PathGeometry pathGeometry = new PathGeometry();
                pathGeometry.Figures.Add(figure);

                // A Path already on the canvas with the same Range_ name is not drawn again.
                if (!MapCanvas.Children.OfType<System.Windows.Shapes.Path>().Any(p => p.Name == GetUIElementName(facilityMapItem, false, true, false)))
                {
                    // RotateTransform with no centre turns the wedge about its tip, the local
                    // origin, by Direction degrees clockwise on screen.
                    System.Windows.Shapes.Path rangePath = new System.Windows.Shapes.Path
                    {
                        Data = pathGeometry,
                        Stroke = _CameraRangeBrush,
                        StrokeThickness = 2,
                        Opacity = 0.75,
                        Name = GetUIElementName(facilityMapItem, false, true, false),
                        RenderTransform = new RotateTransform(facilityMapItem.Direction),
                };

                    // The scope name adds a Guid fragment and the item index to the element name.
                    RegisterMapName(rangePath.Name + Guid.NewGuid().ToString().Substring(0, 8) + mapIndex.ToString(), rangePath);
                    // The wedge tip goes at the marker's bottom-right corner, the centre plus half
                    // the marker size.
                    Canvas.SetLeft(rangePath, startPoint.X + itemSize.Width / 2);
                    Canvas.SetTop(rangePath, startPoint.Y + itemSize.Height / 2);
                    MapCanvas.Children.Add(rangePath);
                }
                
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Draw the caption for the map item.
        /// </summary>
        /// <param name="facilityMapItem"></param>
        /// <param name="startPoint"></param>
        /// <param name="itemSize"></param>
        private void DrawCaption(FacilityMapItemInfo facilityMapItem, Point startPoint, Size itemSize)
        {
            try
            {
                // Button items get no caption.
                if (facilityMapItem.LinkType == Constants.FacilityMapItemTypes.Button)
                {
                    return;
                }

                // Margin and border thickness scale with the marker height, 5% and 10%: a 30-unit
                // marker gives 1.5 and 3.
                TextBlock textBlock = new TextBlock()
                {
                    Text = facilityMapItem.Name,
                    Margin = new Thickness(0.05 * itemSize.Height),
                    Background = SetBackgroundForCaption(facilityMapItem),
                    Foreground = SetForegroundForCaption(facilityMapItem),

                    FontSize = SetFontSizeForCaption()
                };
                var converter = new BrushConverter();
                var outerBorderBrush = converter.ConvertFromString("#FF262C35") as Brush;
                // Initialize a new Border.
                Border border = new Border()
                {
                    BorderThickness = new Thickness(0.1 * itemSize.Height),
                    Background = _CaptionBackgroundBrush,
                    BorderBrush = outerBorderBrush,
                    Opacity = 1.0,
                    Child = textBlock,
                    Name = GetUIElementName(facilityMapItem, true, false, false)
                };


                // Registered under CAM plus a Guid fragment while its Name stays Caption_<id>, the
                // name ItemBorder_VisibleChanged searches for.
                RegisterMapName("CAM" + Guid.NewGuid().ToString().Substring(0, 8), border);
                // Left edge lines up with the marker's; the top sits StartPointY marker heights
                // below it: a 30-unit marker centred at Y 400 with StartPointY 0.2 gives 400 + 15
                // + 6 = 421.
                Canvas.SetLeft(border, startPoint.X - itemSize.Width / 2);
                Canvas.SetTop(border, startPoint.Y + itemSize.Height / 2 + StartPointY * itemSize.Height);
                MapCanvas.Children.Add(border);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Scales the caption font from the map's longer side on a 640 basis: for a 1280 by 720
        /// map, Large (the default branch) gives 20, Normal 16 and Small 12.
        /// </summary>
        private double SetFontSizeForCaption()
        {
            int length = _Map.Width > _Map.Height ? _Map.Width : _Map.Height;
            double fonSize = length * 10 / 640d;
            switch (_ItemSizeIcon)
            {
                case Constants.MapItemSizeCategory.Small:
                    fonSize = length * 6 / 640d;
                    break;
                case Constants.MapItemSizeCategory.Normal:
                    fonSize = length * 8 / 640d;
                    break;
                default:
                    break;
            }
            return fonSize;
        }
        /// <summary>
        /// MediumBlue marks a checked camera's border; everything else gets the default border
        /// brush.
        /// </summary>
        private Brush SetBorderBrushCamera(FacilityMapItemInfo facilityMapItem)
        {
            Brush brush = _ItemBorderBrush;

            if (facilityMapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
            {
                MapCameraItem mapCameraItem = GetCameraItemMap(facilityMapItem.ItemId.ToString(), facilityMapItem.ItemId);
                if (mapCameraItem != null && mapCameraItem.IsChecked)
                {
                    brush = Brushes.MediumBlue;
                }
            }

            return brush;
        }
        /// <summary>
        /// Checked cameras get the dark caption background, everything else white.
        /// </summary>
        private Brush SetBackgroundForCaption(FacilityMapItemInfo facilityMapItem)
        {
            Brush brush = _ItemBackgroundBrush;

            if (facilityMapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
            {
                MapCameraItem mapCameraItem = GetCameraItemMap(facilityMapItem.ItemId.ToString(), facilityMapItem.ItemId);
                if (mapCameraItem != null && mapCameraItem.IsChecked)
                {
                    brush = (Brush)_ConverterBrush.ConvertFromString(BackgroundCaption);
                }
            }

            return brush;
        }

        /// <summary>
        /// White text on checked cameras to stand out on the dark caption background.
        /// </summary>
        private Brush SetForegroundForCaption(FacilityMapItemInfo facilityMapItem)
        {
            Brush brush = Brushes.Black;

            if (facilityMapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
            {
                MapCameraItem mapCameraItem = GetCameraItemMap(facilityMapItem.ItemId.ToString(), facilityMapItem.ItemId);
                if (mapCameraItem != null && mapCameraItem.IsChecked)
                {
                    brush = Brushes.White;
                }
            }

            return brush;
        }

        /// <summary>
        /// Get a map camera from the specified map item.
        /// </summary>
        /// <param name="facilityMapItem"></param>
        /// <param name="itemSize"></param>
        /// <returns></returns>
        private UIElement GetMapCamera(FacilityMapItemInfo facilityMapItem, ref Size itemSize)
        {
            FrameworkElement element = (FrameworkElement)GetBaseMapItem(facilityMapItem, ref itemSize);
            return element;
        }

        /// <summary>
        /// Get a map Item from the specified map item.
        /// </summary>
        /// <param name="facilityMapItem"></param>
        /// <param name="itemSize"></param>
        /// <returns></returns>
        private UIElement GetBaseMapItem(FacilityMapItemInfo facilityMapItem, ref Size itemSize)
        {
            // Base image.
            Image baseIcon = GetIconCamera(facilityMapItem);

            // itemSize comes from the caller, an empty Size in DrawMapItems, so the border
            // thickness starts at 0 there.
            Border border = new Border()
            {
                BorderBrush = SetBorderBrushCamera(facilityMapItem),
                BorderThickness = new Thickness(0.05 * itemSize.Height),
                Background = _ItemBackgroundBrush,
                Opacity = 1.0,
                Name = GetUIElementName(facilityMapItem, false, false, false),
                Tag = facilityMapItem
            };

            // The icon height loses the border thickness and its width is reset to 1.5 times that
            // height: with Normal on a 1000-unit image, 30 stays 30 and the width is 45.
            baseIcon.Height = baseIcon.Height - border.BorderThickness.Left;
            baseIcon.Width = 1.5 * baseIcon.Height;

            border.Child = baseIcon;
            // Selected camera in the camera colour.
            if (facilityMapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
            {
                // Checked cameras get the selected fill colour.
                MapCameraItem mapCameraItem = GetCameraItemMap(facilityMapItem.ItemId.ToString(), facilityMapItem.ItemId);
                if (mapCameraItem != null && mapCameraItem.IsChecked)
                {
                    border.Background =
                        (Brush)_ConverterBrush.ConvertFromString(BackgroundCameraSelected);
                }
            }

            // Hover handlers add and remove the highlight border; Dispose detaches all four
            // handlers.
            border.MouseEnter += ItemBorder_MouseEnter;
            border.MouseLeave += ItemBorder_MouseLeave;

            // Used for single selection.
            border.MouseLeftButtonDown += ItemBorder_MouseLeftButtonDown;

            border.IsVisibleChanged += ItemBorder_VisibleChanged;

            // Reports the final icon size back to DrawMapItems for centring and for placing range
            // and caption.
            itemSize = new Size(baseIcon.Width, baseIcon.Height);
            return border;
        }

        // If an item is invisible, then hide its label.
        private void ItemBorder_VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }
            // Only Border senders are handled.
            Border border = sender as Border;
            if (border == null)
            {
                return;
            }

            try
            {
                // The Tag holds the FacilityMapItemInfo set in GetBaseMapItem; its id gives the
                // caption's Caption_<id> element name.
                FacilityMapItemInfo mapItem = (FacilityMapItemInfo)border.Tag;
                Border label = MapCanvas.Children.OfType<Border>().FirstOrDefault(b => b.Name == GetUIElementName(mapItem, true, false, false));
                if (label != null && (bool)e.NewValue != label.IsVisible)
                {
                    // Hidden rather than Collapsed, mirroring the marker's visibility.
                    label.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handling the event stops it from reaching MapContainer_MouseLeftButtonDown, so a click
        /// on a camera toggles it without starting a rubber band.
        /// </summary>
        private void ItemBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            SelectedCamera(sender);
        }

        /// <summary>
        /// Name has the form Camera_&lt;id without dashes&gt;, so the part after the underscore is
        /// looked up among the map's camera ids.
        /// </summary>
        private void ItemBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            // Do not show a border for an item.
            Border border = sender as Border;
            if (border != null)
            {
                var idPair = border.Name.Split('_');
                string cameraId = idPair[1];
                FacilityMapItemInfo camera = GetFacilityMapInfo(cameraId);
                if (camera != null)
                {
                    // Restores the brush for the camera's checked state and drops the hover
                    // border.
                    border.BorderBrush = SetBorderBrushCamera(camera);
                    border.BorderThickness = new Thickness(0.0);
                }
                else
                {
                    border.BorderBrush = _ItemBorderBrush;

                    border.BorderThickness = new Thickness(0.0);
                    // StartPointY goes back to 0.2 only in this branch.
                    StartPointY = 0.2;
                }
            }
        }

        private void ItemBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // Set the border brush.
            Border border = sender as Border;
            if (border != null)
            {
                // Hover highlight: thickness is 2% of the rendered height, about 0.6 for a 30-unit
                // marker; the larger StartPointY lowers captions at the next redraw.
                border.BorderBrush = _ItemMouseOverBrush;
                border.BorderThickness = new Thickness(0.02 * border.ActualHeight);
                StartPointY = 0.22;
            }
        }

        /// <summary>
        /// Get the element name of a map item.
        /// - For captions, ranges, locations and cameras, use the item's id;
        /// - For other items, the name is empty.
        /// </summary>
        /// <param name="mapItem"></param>
        /// <returns></returns>
        private string GetUIElementName(FacilityMapItemInfo mapItem, bool isCaption, bool isRange, bool isLocation)
        {
            // Flags are checked in the order caption, range, location; for item id ab-12 they give
            // Caption_ab12, Range_ab12 or Location_ab12, and with no flag a camera gives
            // Camera_ab12.
            string id = string.Empty;
            string prefix;
            if (isCaption)
            {
                prefix = "Caption";
                id = mapItem.ItemId.ToString();
            }
            else if (isRange)
            {
                prefix = "Range";
                id = mapItem.ItemId.ToString();
            }
            else if (isLocation)
            {
                prefix = "Location";
                id = mapItem.ItemId.ToString();
            }
            else
            {
                // With no flag only cameras get an id, so any other link type yields an empty
                // name.
                prefix = mapItem.LinkType.ToString();
                if (mapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
                {
                    id = mapItem.ItemId.ToString();
                }
            }
            if (prefix.Length <= 0 || id.Length <= 0)
            {
                return string.Empty;
            }
            return string.Format("{0}_{1}", prefix, id.Replace("-", string.Empty));
        }

        /// <summary>
        /// Get icon for a camera.
        /// </summary>
        /// <param name="mapItem"></param>
        /// <returns></returns>
        private Image GetIconCamera(FacilityMapItemInfo mapItem)
        {
            // Only cameras map to an icon base name.
            string name = string.Empty;
            if (mapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
            {
                name = "Map_Camera";
            }

            Image icon = GetIconFromFile(name);
            if (mapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
            {
                // Turns the icon by Direction degrees about its own centre, using the size
                // GetIconFromFile assigned.
                icon.RenderTransform = new RotateTransform((double)mapItem.Direction, (double)(icon.Width / 2), (double)(icon.Height / 2));
            }

            return icon;
        }

        /// <summary>
        /// Calculate the actual map.
        /// </summary>
        /// <param name="facilityMapItem"></param>
        /// <param name="mapImage"></param>
        /// <returns></returns>
        private Point GetItemStartPoint(FacilityMapItemInfo facilityMapItem, System.Drawing.Image mapImage)
        {
            // Returns (0,0) when the item or the bitmap is missing.
            Point point = new Point(0, 0);
            if (facilityMapItem != null && mapImage != null)
            {
                // Percentages are fractions of the bitmap's pixel size, rounded by Convert.ToInt32
                // with ties to even: X_Percent 0.25 on a 1000-pixel-wide bitmap gives 250.
                point = new Point(Convert.ToInt32(facilityMapItem.X_Percent * mapImage.Width),
                                            Convert.ToInt32(facilityMapItem.Y_Percent * mapImage.Height));
            }
            return point;
        }

        private void DrawItemLocation(FacilityMapItemInfo mapItem, Point startPoint)
        {
            try
            {
                // A pin already on the canvas with the same Location_ name is not added twice.
                if (!MapCanvas.Children.OfType<Image>().Any(i => i.Name == GetUIElementName(mapItem, false, false, true)))
                {
                    BitmapImage logo = new BitmapImage(new Uri(MapPointer));
                    // Pin size scales from a 640 by 480 basis: a 640 by 480 map gives a 75 by 75
                    // pin, a 1280 by 960 map 150 by 150.
                    Image image = new Image()
                    {
                        Source = logo,
                        Width = Map.Width * 75 / 640d,
                        Height = Map.Height * 75 / 480d,
                        Margin = new Thickness(2),
                        Name = GetUIElementName(mapItem, false, false, true),
                        Stretch = Stretch.Uniform
                    };

                    RegisterMapName(image.Name + Guid.NewGuid().ToString().Substring(0, 8), image);
                    // Centres the pin on the point, then shifts it up-left by both margins: a
                    // 75-wide pin at X 250 gets Left 250 - 37.5 - 4 = 208.5.
                    Canvas.SetLeft(image, startPoint.X - (image.Width / 2) - (image.Margin.Left + image.Margin.Right));
                    Canvas.SetTop(image, startPoint.Y - (image.Height / 2) - (image.Margin.Top + image.Margin.Bottom));
                    MapCanvas.Children.Add(image);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Every name put into the canvas scope goes through here so DoWork can unregister it on
        /// the next redraw; RegisterName throws on a name already taken, which callers make
        /// unlikely with Guid fragments.
        /// </summary>
        private void RegisterMapName(string name, object element)
        {
            MapCanvas.RegisterName(name, element);
            _RegisteredNames.Add(name);
        }

        /// <summary>
        /// Load an icon from resources.
        /// </summary>
        /// <param name="iconName"></param>
        /// <returns></returns>
        private Image GetIconFromFile(string iconName)
        {
            // The file is picked by base name and size category, for example Map_Camera_Normal.png
            // under Resources/Map.
            try
            {
                // Load icon.
                BitmapImage icon = new BitmapImage(new Uri(string.Format("pack://application:,,,/DraroDex.Plugins.OSS;component/Resources/Map/{0}_{1}.png", iconName, _ItemSizeIcon.ToString())));

                double width = 0;
                double height = 0;
                // Width is a share of the bitmap's longer side and height two thirds of it: a 1000
                // by 800 image gives Small 25 by 16.7, Normal 45 by 30 and Large 65 by 43.3.
                Delta = ImageSize.Height > ImageSize.Width ? ImageSize.Height : ImageSize.Width;
                switch (_ItemSizeIcon)
                {
                    case Constants.MapItemSizeCategory.Small:
                        width = Delta * 0.025;
                        height = Delta * 0.025 / 1.5;
                        break;
                    case Constants.MapItemSizeCategory.Normal:
                        width = Delta * 0.045;
                        height = Delta * 0.045 / 1.5;
                        break;
                    case Constants.MapItemSizeCategory.Large:
                        width = Delta * 0.065;
                        height = Delta * 0.065 / 1.5;
                        break;
                    default:
                        break;
                }

                // Margin is 10% of the icon height.
                return new Image()
                {
                    Source = icon,
                    Width = width,
                    Height = height,
                    Margin = new Thickness(0.1 * height)
                };
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);

                // On failure the error is logged and null is returned.
                return null;
            }
        }
        #endregion

        #region Events.

        public delegate void OnHandlePreviewMouseWheelEventHandler(bool isStopSroll);

        /// <summary>
        /// Raised with false on pointer moves in the watchlist and playback panes, and with true
        /// when the pointer leaves those panes.
        /// </summary>
        public event OnHandlePreviewMouseWheelEventHandler OnHandlePreviewMouseWheel;

        /// <summary>
        /// Requests a redraw whenever the map image changes size.
        /// </summary>
        private void imgMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RedrawMapItems();
        }

        private void MapContainer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScaleTransform scaleTransform = GetScaleTransform(viewbox);
            TranslateTransform translateTransform = GetTranslateTransform(viewbox);
            // Each notch changes both scales by 0.02, whatever the size of the wheel delta.
            double zoomDelta = e.Delta > 0 ? 0.02 : -0.02;
            // Projected scale as a percentage: scale 1.00 zooming in gives 102.
            decimal numCurrent = (decimal)Math.Round((scaleTransform.ScaleX + zoomDelta) * 100, MidpointRounding.AwayFromZero);
            // Zooming out stops once the projected scale is under 12.5% and a scale is already
            // below 0.125; zooming in stops above 800% when a scale exceeds 8.
            if (e.Delta <= 0 && numCurrent < 12.5m && (scaleTransform.ScaleX < 0.125
                                                     || scaleTransform.ScaleY < 0.125))
            {
                return;
            }
            else if (e.Delta > 0 && numCurrent > 800m && (scaleTransform.ScaleX > 8 || scaleTransform.ScaleY > 8))
            {
                return;
            }
            // Keeps the content point under the pointer and where it appears now: absolute =
            // relative * scale + translate.
            _RelativePoint = e.GetPosition(viewbox);
            var absoluteX = _RelativePoint.X * scaleTransform.ScaleX + translateTransform.X;
            var absoluteY = _RelativePoint.Y * scaleTransform.ScaleY + translateTransform.Y;

            scaleTransform.ScaleX += zoomDelta;
            scaleTransform.ScaleY += zoomDelta;
            // Clamps each scale to 0.125 through 8 and rounds to three decimals.
            scaleTransform.ScaleX = scaleTransform.ScaleX < 0.125 ? 0.125 : Math.Round(scaleTransform.ScaleX, 3, MidpointRounding.AwayFromZero);
            scaleTransform.ScaleY = scaleTransform.ScaleY < 0.125 ? 0.125 : Math.Round(scaleTransform.ScaleY, 3, MidpointRounding.AwayFromZero);
            scaleTransform.ScaleX = scaleTransform.ScaleX > 8 ? 8 : Math.Round(scaleTransform.ScaleX, 3, MidpointRounding.AwayFromZero);
            scaleTransform.ScaleY = scaleTransform.ScaleY > 8 ? 8 : Math.Round(scaleTransform.ScaleY, 3, MidpointRounding.AwayFromZero);
            // Moving the offset keeps the same content point under the pointer: relative (100,50)
            // at scale 1 and offset (0,0) becomes scale 1.02 and offset (-2,-1).
            translateTransform.X = absoluteX - _RelativePoint.X * scaleTransform.ScaleX;
            translateTransform.Y = absoluteY - _RelativePoint.Y * scaleTransform.ScaleY;
            // Handled stops the wheel event from reaching ancestors.
            e.Handled = true;
        }

        private void MapContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            switch (MapItemType)
            {
                case Constants.MapItemTypes.CamSelectPane:
                case Constants.MapItemTypes.PeopleWatchlistPane:
                    // Selection panes start a rubber band at the press point.
                    _IsDrawSelectedCamera = true;
                    _StartPoint = e.GetPosition(MapCanvas);
                    // Dashes of 6 and gaps of 1, in units of the stroke thickness.
                    var strokeDashArray = new DoubleCollection { 6, 1 };
                    _RectangleSelected = new Rectangle
                    {
                        Stroke = Brushes.Black,
                        StrokeThickness = 2,
                        StrokeDashArray = strokeDashArray
                    };
                    Canvas.SetLeft(_RectangleSelected, _StartPoint.X);
                    Canvas.SetTop(_RectangleSelected, _StartPoint.Y);
                    // Width and Height stay NaN until the first move sizes the rectangle.
                    MapCanvas.Children.Add(_RectangleSelected);
                    break;
                case Constants.MapItemTypes.PlaybackPane:
                    // Playback records the press point and current offset for panning; capturing
                    // the mouse on viewbox keeps moves arriving outside the control, and MouseMove
                    // pans only while that capture is held.
                    TranslateTransform translateTransform = GetTranslateTransform(viewbox);
                    _Start = e.GetPosition(this);
                    _Origin = new Point(translateTransform.X, translateTransform.Y);
                    this.Cursor = Cursors.ScrollAll;
                    viewbox.CaptureMouse();
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Release ends the gesture: selection panes apply the rubber band, playback releases the
        /// pan capture.
        /// </summary>
        private void MapContainer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            switch (MapItemType)
            {
                case Constants.MapItemTypes.CamSelectPane:
                case Constants.MapItemTypes.PeopleWatchlistPane:
                    SelectedCameraDragEvent();
                    break;
                case Constants.MapItemTypes.PlaybackPane:
                    viewbox.ReleaseMouseCapture();
                    this.Cursor = Cursors.Arrow;
                    break;
                default:
                    break;
            }
        }

        private void MapContainer_MouseMove(object sender, MouseEventArgs e)
        {
            switch (MapItemType)
            {
                case Constants.MapItemTypes.CamSelectPane:
                case Constants.MapItemTypes.PeopleWatchlistPane:
                    if (MapItemType.Equals(Constants.MapItemTypes.PeopleWatchlistPane))
                    {
                        // The watchlist pane also reports each pointer move through
                        // OnHandlePreviewMouseWheel(false).
                        OnHandlePreviewMouseWheel?.Invoke(false);
                    }

                    // Nothing to size unless the left button is down and a rectangle exists.
                    if (e.LeftButton == MouseButtonState.Released || _RectangleSelected == null)
                    {
                        return;
                    }
                    var curContentMousePoint = e.GetPosition(MapCanvas);
                    // Box between press and pointer: press (100,50) and pointer (160,20) give x
                    // 100, y 20, w 60, h 30.
                    var x = Math.Min(curContentMousePoint.X, _StartPoint.X);
                    var y = Math.Min(curContentMousePoint.Y, _StartPoint.Y);
                    var w = Math.Max(curContentMousePoint.X, _StartPoint.X) - x;
                    var h = Math.Max(curContentMousePoint.Y, _StartPoint.Y) - y;
                    // The rectangle updates only while the pointer is at or right of the press
                    // point; moving left leaves the last size in place.
                    if (curContentMousePoint.X >= _StartPoint.X)
                    {
                        _RectangleSelected.Width = w;
                        _RectangleSelected.Height = h;
                        Canvas.SetLeft(_RectangleSelected, x);
                        Canvas.SetTop(_RectangleSelected, y);
                    }
                    break;
                case Constants.MapItemTypes.PlaybackPane:
                    // Playback pans only while the viewbox holds the capture taken on press.
                    OnHandlePreviewMouseWheel?.Invoke(false);
                    if (!viewbox.IsMouseCaptured)
                    {
                        return;
                    }

                    TranslateTransform tt = GetTranslateTransform(viewbox);
                    // The offset follows the pointer: press (200,200) from offset (0,0) and
                    // pointer (230,190) give v (-30,10) and offset (30,-10).
                    Vector v = _Start - e.GetPosition(this);
                    tt.X = _Origin.X - v.X;
                    tt.Y = _Origin.Y - v.Y;
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        private void MapContainer_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetDefaultOriginalImage();
        }

        /// <summary>
        /// Back to scale 1 and no offset; public, so callers outside can reset the view too.
        /// </summary>
        public void SetDefaultOriginalImage()
        {
            ScaleTransform scaleTransform = GetScaleTransform(viewbox);
            scaleTransform.ScaleX = 1;
            scaleTransform.ScaleY = 1;
            TranslateTransform translateTransform = GetTranslateTransform(viewbox);
            translateTransform.X = 0;
            translateTransform.Y = 0;
        }

        /// <summary>
        /// In the selection pane leaving ends the rubber band like a release; the watchlist pane
        /// does not, it only raises OnHandlePreviewMouseWheel(true) as playback does.
        /// </summary>
        private void MapContainer_MouseLeave(object sender, MouseEventArgs e)
        {
            switch (MapItemType)
            {
                case Constants.MapItemTypes.CamSelectPane:
                    SelectedCameraDragEvent();
                    break;
                case Constants.MapItemTypes.PeopleWatchlistPane:
                case Constants.MapItemTypes.PlaybackPane:
                    OnHandlePreviewMouseWheel?.Invoke(true);
                    break;
            }
        }

        /// <summary>
        /// Both helpers expect the TransformGroup built in the constructor; any other
        /// RenderTransform makes the cast throw, and a group without the matching child makes First
        /// throw.
        /// </summary>
        private ScaleTransform GetScaleTransform(UIElement element)
        {
            return (ScaleTransform)((TransformGroup)element.RenderTransform).Children.First(tr => tr is ScaleTransform);
        }
        private TranslateTransform GetTranslateTransform(UIElement element)
        {
            return (TranslateTransform)((TransformGroup)element.RenderTransform).Children.First(tr => tr is TranslateTransform);
        }

        #endregion

        #region Dispose.

        private bool _DisposedValue = false;

        /// <summary>
        /// The flag is set after the first call whatever disposing was, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    // Clear empties the list object itself, so any other holder of the same list
                    // sees it empty too.
                    if (FilterCameras != null)
                    {
                        FilterCameras.Clear();
                        FilterCameras = null;
                    }
                    if (MapCanvas.Children != null && MapCanvas.Children.Count > 0)
                    {
                        // Detaches the handlers GetBaseMapItem attached to marker borders; caption
                        // borders had none, and removing a handler that was never attached has no
                        // effect.
                        foreach (var e in MapCanvas.Children)
                        {
                            Border b = e as Border;
                            if (b != null)
                            {
                                b.MouseEnter -= ItemBorder_MouseEnter;
                                b.MouseLeave -= ItemBorder_MouseLeave;
                                b.MouseLeftButtonDown -= ItemBorder_MouseLeftButtonDown;
                                b.IsVisibleChanged -= ItemBorder_VisibleChanged;
                            }
                        }

                        MapCanvas.Children.Clear();
                    }
                }
            }

            _DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Returns the first camera item whose ItemId equals the given string, or null when the
        /// map, its items or a match is missing.
        /// </summary>
        private FacilityMapItemInfo GetFacilityMapInfo(string cameraId)
        {
            if (_Map == null || _Map.FacilityMapItems == null)
            {
                return null;
            }

            foreach (FacilityMapItemInfo facilityMapItem in _Map.FacilityMapItems)
            {
                if (facilityMapItem.LinkType == Constants.FacilityMapItemTypes.Camera && facilityMapItem.ItemId.Equals(cameraId))
                {
                    return facilityMapItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Get camera item information.
        /// </summary>
        /// <param name="cameraID"></param>
        /// <returns></returns>
        private MapCameraItem GetCameraItemMap(string cameraID, string itemId)
        {
            // Returns the FilterCameras entry whose CameraId and ItemID both equal the given
            // strings; callers here pass the item id for both. Null while FilterCameras is null or
            // nothing matches.
            var cameraItems = FilterCameras;
            if (cameraItems == null)
            {
                return null;
            }
            return cameraItems.FirstOrDefault(a => a.CameraId.Equals(cameraID) && a.ItemID.Equals(itemId));
        }

        /// <summary>
        /// Drag selected Camera event.
        /// </summary>
        private void SelectedCameraDragEvent()
        {
            try
            {
                // Runs only for a press that started a rubber band; release and leave both call
                // this, and the flag reset below makes the second call do nothing.
                if (_IsDrawSelectedCamera && _Map != null)
                {
                    System.Drawing.Image mapImage = _Map.MapImage;
                    // Draw all map items.
                    foreach (FacilityMapItemInfo facilityMapItem in _Map.FacilityMapItems)
                    {
                        // itemSize stays empty, so the second containment test checks the same
                        // point as the first.
                        Size itemSize = new Size();

                        // Calculate the actual location of the map item.
                        Point startPoint = GetItemStartPoint(facilityMapItem, mapImage);
                        // A press without a move leaves Width and Height NaN; they are then set
                        // from this item's position.
                        if (double.IsNaN(_RectangleSelected.Width))
                        {
                            _RectangleSelected.Width = startPoint.X;
                        }

                        if (double.IsNaN(_RectangleSelected.Height))
                        {
                            _RectangleSelected.Height = startPoint.Y;
                        }

                        // Region from the rectangle's canvas position and rendered size, truncated
                        // to integers; System.Drawing.Rectangle.Contains includes the left and top
                        // edges but not the right and bottom.
                        System.Drawing.Rectangle regionSlected = new System.Drawing.Rectangle((int)Canvas.GetLeft(_RectangleSelected), (int)Canvas.GetTop(_RectangleSelected), (int)_RectangleSelected.ActualWidth, (int)_RectangleSelected.ActualHeight);
                        if (regionSlected.Contains(new System.Drawing.Point((int)startPoint.X, (int)startPoint.Y))
                            && regionSlected.Contains(new System.Drawing.Point((int)(startPoint.X + itemSize.Width), (int)(startPoint.Y + itemSize.Height))))
                        {
                            // Drag selection only checks cameras; none is unchecked this way.
                            SelectedCamera(facilityMapItem, true);
                        }
                    }

                    // Redraw so the new checked colours show.
                    RedrawMapItems();
                    if (_RectangleSelected != null)
                    {
                        // Removed directly, since it would otherwise stay on the canvas whenever
                        // the redraw request is dropped.
                        MapCanvas.Children.Remove(_RectangleSelected);
                    }
                }

                _IsDrawSelectedCamera = false;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets the given state on each FilterCameras entry whose CameraId and ItemID match the
        /// camera's id and raises OnHandleCameraItemChecked for each; other panes and non-camera
        /// items are ignored. It does not redraw, so the caller must.
        /// </summary>
        private void SelectedCamera(FacilityMapItemInfo itemSelected, bool selectedFlag)
        {
            switch (MapItemType)
            {
                case Constants.MapItemTypes.CamSelectPane:
                case Constants.MapItemTypes.PeopleWatchlistPane:
                    if (itemSelected != null && itemSelected.LinkType == Constants.FacilityMapItemTypes.Camera)
                    {
                        foreach (var cameraItem in FilterCameras)
                        {
                            if (cameraItem.CameraId.Equals(itemSelected.ItemId.ToString()) && cameraItem.ItemID.Equals(itemSelected.ItemId.ToString()))
                            {
                                cameraItem.IsChecked = selectedFlag;
                                OnHandleCameraItemChecked?.Invoke(cameraItem.CameraId, cameraItem.IsChecked);
                            }
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Click path: toggles the FilterCameras entry for the camera in the border's Tag, requests
        /// a redraw, then raises OnHandleCameraItemChecked with the new state.
        /// </summary>
        private void SelectedCamera(object sender)
        {
            if (sender == null)
            {
                return;
            }
            FacilityMapItemInfo mapItem = (FacilityMapItemInfo)((Border)sender).Tag;
            if (mapItem != null && mapItem.LinkType == Constants.FacilityMapItemTypes.Camera)
            {
                var item = GetCameraItemMap(mapItem.ItemId.ToString(), mapItem.ItemId);
                if (item != null)
                {
                    // A checked camera becomes unchecked and the reverse.
                    item.IsChecked = !item.IsChecked;
                    RedrawMapItems();
                    OnHandleCameraItemChecked?.Invoke(item.CameraId, item.IsChecked);
                }
            }
        }
    }
}
