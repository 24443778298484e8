/*
 * Properties view model for a whole ROI, bound by RoiPropertiesView. It edits the title, the
 * overlay colour and the overlay opacity. Colour and opacity share the owner's single
 * OverlayColor, with RGB and alpha edited independently. Every setter writes to the owner and then
 * calls RaiseUpdated, which runs Update and then raises Updated.
 */
using System;
using System.Drawing;
using Garvanex.D2D;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors;

[View(typeof(RoiPropertiesView))]
internal class GarvanexRoiUiProperties : ChangeableViewModel, IUiProperties
{
    private readonly VideoAnalyticsViewModel _vaVm;

    public GarvanexRoiUiProperties(GarvanexRoi owner, VideoAnalyticsViewModel vaVm)
    {
        Owner = owner;
        _vaVm = vaVm;
        DeleteCommand = new HardCommand(() => vaVm.RemoveItem(owner));
    }
    public ICommand DeleteCommand { get; }

    [NotifyPropertyChanged(false)]
    public Color OverlayColor
    {
        // Forces alpha to 255 so the colour editor shows an opaque colour. Opacity is edited
        // separately through OverlayOpacity.
        get => Color.FromArgb(255, Owner.OverlayColor.ToColor());
        set
        {
            // Keeps the existing alpha by rescaling the byte to 0–1; for example, A = 51 becomes
            // 0.2.
            Owner.OverlayColor = new(value.ToColor().ToColor3().ToVector3(), Owner.OverlayColor.A / 255f);
            RaiseUpdated();
        }
    }

    [NotifyPropertyChanged(false)]
    public byte OverlayOpacity
    {
        get => Owner.OverlayColor.A;
        set
        {
            // Keeps the current RGB and maps the 0–255 opacity to 0–1, so 255 gives fully opaque.
            Owner.OverlayColor = new(Owner.OverlayColor.ToColor3().ToVector3(), value / 255f);
            RaiseUpdated();
        }
    }

    public GarvanexRoi Owner { get; private set; }

    [NotifyPropertyChanged(false)]
    public string Title
    {
        get => Owner.Title;
        set
        {
            // "  Door " is stored as "Door". A null, empty or whitespace title falls back to
            // DefaultTitle.
            value = value?.Trim();

            if (string.IsNullOrWhiteSpace(value))
                value = Owner.DefaultTitle;

            Owner.Title = value;
            RaiseUpdated();
        }
    }

    [NotifyPropertyChanged(false)]
    public string Type
    {
        // Always shows the ROI image type with the localized ROI label, independent of the owner's
        // regions.
        get => DxHtmlTools.AppendImageTag("", ImageType.Roy) + " " + Properties.Resources.GarvanexRoiUiProperties_Type_Roi;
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
        Update();
        OnUpdated();
    }

    protected virtual void OnUpdated()
    {
        Updated?.Invoke(this, EventArgs.Empty);
    }
}
