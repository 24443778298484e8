/*
 * A ListViewItem that fills its main and detail template parts from its own template properties
 * and can drag its thumbnail out as a temporary bitmap file. The drag is a three-step gesture over
 * the shared potentialDragStartPoint. Left button down records a start point. Mouse move starts
 * the drag once the pointer has travelled more than 5 units with the button still held. Button up
 * clears the point. None of these handlers run until AddEventHandler is called. The thumbnail's
 * base64 image is written to a file and offered as a file drop together with the thumbnail object
 * itself, and the file is deleted after the drag returns.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Common.Helper;

[TemplatePart(Name = "PART_Main", Type = typeof(ContentControl))]
[TemplatePart(Name = "PART_Detail", Type = typeof(ContentControl))]
public class ListViewExpandItem : ListViewItem
{
    public static readonly DependencyProperty ItemProperty;

    public static readonly DependencyProperty DetailTemplateProperty;

    public static readonly DependencyProperty MainTemplateProperty;

    public object Item
    {
        get => GetValue(ItemProperty);
        set => SetValue(ItemProperty, value);
    }

    public DataTemplate DetailTemplate
    {
        get => (DataTemplate)GetValue(DetailTemplateProperty);
        set => SetValue(DetailTemplateProperty, value);
    }

    public DataTemplate MainTemplate
    {
        get => (DataTemplate)GetValue(MainTemplateProperty);
        set => SetValue(MainTemplateProperty, value);
    }


    /// <summary>
    /// Overriding DefaultStyleKey makes WPF look up a style keyed by ListViewExpandItem instead of
    /// the ListViewItem style.
    /// </summary>
    static ListViewExpandItem()
    {
        ItemProperty = DependencyProperty.Register("Item", typeof(object), typeof(ListViewExpand));
        DetailTemplateProperty = DependencyProperty.Register("DetailTemplate", typeof(DataTemplate), typeof(ListViewExpandItem));
        MainTemplateProperty = DependencyProperty.Register("MainTemplate", typeof(DataTemplate), typeof(ListViewExpandItem));
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ListViewExpandItem), 
            new FrameworkPropertyMetadata(typeof(ListViewExpandItem)));
    }

    #region DragImage

    /// <summary>
    /// Position, relative to the item, where a press began; null means no drag gesture is pending.
    /// </summary>
    private Point? potentialDragStartPoint = null;

    private void ListViewItem_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        // Moving without a recorded press, or after the left button was released, cancels any
        // pending gesture.
        if (potentialDragStartPoint == null || e.LeftButton != MouseButtonState.Pressed)
        {
            potentialDragStartPoint = null;
            return;
        }
        var item = (ListViewExpandItem)sender;
        // Movement of 5 or less does not start a drag. From (10,10) to (13,14) the distance is
        // exactly 5 and is ignored, while (14,14) gives about 5.66 and continues.
        if ((e.GetPosition(item) - potentialDragStartPoint.Value).Length <= 5 || sender is not ListViewExpandItem
                                                                              || item.DataContext == null)
        {
            return;
        }
        if (item.DataContext is BaseThumbnail thumbnailData)
        {
            if (!thumbnailData.IsCanSaveThumbnail)
            {
                return;
            }
            var thumbnailImage = thumbnailData.ThumbnailBase64;
            // The file name is built from the thumbnail's date as year, month and day followed by
            // hour, minute and second, with a .bmp extension.
            var filename = thumbnailData.DateThumbnailItem.ToString("yyyyMMdd_HH_mm_ss") + ".bmp";
            if (!string.IsNullOrEmpty(thumbnailImage))
            {
                var path = Utilities.WriteBase64ImgToFile(thumbnailImage, filename);
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                var dragData = new DataObject();
                var fileNameCollection = new StringCollection { path };
                dragData.SetFileDropList(fileNameCollection);
                dragData.SetData(typeof(BaseThumbnail), thumbnailData);
                // DoDragDrop blocks until the drop finishes, so the temporary file is deleted only
                // after the drop target has had its chance to use it.
                DragDrop.DoDragDrop(item, dragData, DragDropEffects.Move);
                potentialDragStartPoint = null;
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
        }
    }

    private void ListViewItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        var control = (Control)sender;
        // A release on a face, people or vehicle thumbnail that cannot be saved leaves the start
        // point as it was; any other release clears it.
        if (control.DataContext.GetType() == typeof(FaceThumbnail))
        {
            if (control.DataContext is FaceThumbnail faceThumbnailData && !faceThumbnailData.IsCanSaveThumbnail)
            {
                return;
            }
        }
        else if (control.DataContext.GetType() == typeof(PeopleThumbnail))
        {
            if (control.DataContext is PeopleThumbnail peopleThumbnailData && !peopleThumbnailData.IsCanSaveThumbnail)
            {
                return;
            }
        }
        else if (control.DataContext.GetType() == typeof(VehicleThumbnail))
        {
            if (control.DataContext is VehicleThumbnail vehicleThumbnailData && !vehicleThumbnailData.IsCanSaveThumbnail)
            {
                return;
            }
        }
        potentialDragStartPoint = null;
    }

    private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        var control = (Control)sender;
        if (control.DataContext.GetType() == typeof(FaceThumbnail))
        {
            if (control.DataContext is FaceThumbnail faceThumbnailData && !faceThumbnailData.IsCanSaveThumbnail)
            {
                return;
            }
        }
        else if (control.DataContext.GetType() == typeof(PeopleThumbnail))
        {
            if (control.DataContext is PeopleThumbnail peopleThumbnailData && !peopleThumbnailData.IsCanSaveThumbnail)
            {
                return;
            }
        }
        else if (control.DataContext.GetType() == typeof(VehicleThumbnail))
        {
            if (control.DataContext is VehicleThumbnail vehicleThumbnailData && !vehicleThumbnailData.IsCanSaveThumbnail)
            {
                return;
            }
        }
        // Only the first press is recorded; an existing start point is kept.
        if (potentialDragStartPoint == null)
        {
            var item = (ListViewExpandItem)sender;
            potentialDragStartPoint = e.GetPosition(item);
        }
    }
    #endregion
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // MainTemplate is copied onto PART_Main only when both the part and the template exist.
        if (Template.FindName("PART_Main", this) is ContentControl mainControl && MainTemplate != null)
        {
            mainControl.ContentTemplate = MainTemplate;
        }
        if (Template.FindName("PART_Detail", this) is ContentControl detailControl && DetailTemplate != null)
        {
            // PART_Detail receives Item as its content, and only when a DetailTemplate has been
            // set.
            detailControl.Content = Item;
        }
    }

    /// <summary>
    /// Must be called on each item to enable dragging. Calling it twice subscribes each handler
    /// twice.
    /// </summary>
    public void AddEventHandler()
    {
        PreviewMouseMove += ListViewItem_PreviewMouseMove;
        PreviewMouseLeftButtonUp += ListViewItem_PreviewMouseLeftButtonUp;
        PreviewMouseLeftButtonDown += ListViewItem_PreviewMouseLeftButtonDown;
    }
}
