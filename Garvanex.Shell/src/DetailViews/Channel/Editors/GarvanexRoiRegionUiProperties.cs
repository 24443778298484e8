/*
 * Properties view model for a single ROI region, shown through RoiRegionPropertiesView. Only
 * ShapeType is editable. Location, size, title and type are read-only projections of the owning
 * region, with location and size expressed relative to the scene bounds. Changing ShapeType writes
 * to the owner and then calls RaiseUpdated, which runs Update and then raises Updated for
 * listeners.
 */
using System;
using System.Drawing;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors;

[View(typeof(RoiRegionPropertiesView))]
internal class GarvanexRoiRegionUiProperties : ChangeableViewModel, IUiProperties
{
    private readonly VideoAnalyticsViewModel _vm;

    public GarvanexRoiRegionUiProperties(GarvanexRoiRegion owner, VideoAnalyticsViewModel vm)
    {
        Owner = owner;
        _vm = vm;
        // The delete command removes the owning region through the analytics view model, gated by
        // CanExecute.
        DeleteCommand = new HardCommand(() => vm.RemoveItem(owner), CanExecute);
    }

    private bool CanExecute()
    {
        return false;
    }

    /// <summary>
    /// This constructor sets only Owner, leaving DeleteCommand and the analytics view model null.
    /// </summary>
    public GarvanexRoiRegionUiProperties(GarvanexRoiRegion owner)
    {
        Owner = owner;
    }

    [NotifyPropertyChanged(false)]
    public ShapeType ShapeType
    {
        get { return Owner.ShapeType; }
        set
        {
            Owner.ShapeType = value;
            // The shape change is written to the region first, so Update and Updated observe the
            // new value.
            RaiseUpdated();
        }
    }

    public ICommand DeleteCommand { get; private set; }

    [NotifyPropertyChanged(false)]
    public UiPointF Location
    {
        get
        {
            var loc = Owner.RelativeLocation;
            // Rounds to three decimals for display, so 0.12345 shows as 0.123.
            return new UiPointF((float)Math.Round(loc.X, 3), (float)Math.Round(loc.Y, 3));
        }
    }

    public GarvanexRoiRegion Owner { get; }

    [NotifyPropertyChanged(false)]
    public SizeF Size
    {
        get
        {
            var size = Owner.RelativeSize;
            // Uses the same three-decimal rounding as Location, so a relative width of 0.66666
            // shows as 0.667.
            return new SizeF((float)Math.Round(size.Width, 3), (float)Math.Round(size.Height, 3));
        }
    }

    [NotifyPropertyChanged(false)]
    public string Title
    {
        get => Owner.Title;
    }

    [NotifyPropertyChanged(false)]
    public string Type
    {
        // Builds an HTML image tag for the region's image type, followed by a space and the
        // localized region label.
        get => DxHtmlTools.AppendImageTag("", Owner.ImageType) + " " + Properties.Resources.GarvanexRoiUiProperties_Type_RoiRegion;
    }

    IUiPropertiesProvider IUiProperties.Owner => Owner;

    public event EventHandler Updated;

    public void UpdateOwner()
    {

    }

    public bool Fix()
    {
        return true;
    }

    public void RaiseUpdated()
    {
        // Update runs before the Updated event, so handlers see the refreshed view model.
        Update();
        OnUpdated();
    }

    protected virtual void OnUpdated()
    {
        Updated?.Invoke(this, EventArgs.Empty);
    }
}
