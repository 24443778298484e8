/*
 * Exposes a GarvanexCounter's settings to the property grid. Each setter writes through to the
 * owner and calls RaiseUpdated, which runs Update and then fires Updated. Only the constructor
 * that takes the video analytics view model creates DeleteCommand and sets the channel scope used
 * by the resource picker. Color is split into an opaque RGB value and a separate byte opacity, and
 * location and size are rounded for display. SelectResourceIdCommand refreshes the data cache,
 * then lets the user pick a VCA or software counter to link.
 */
using System;
using System.Drawing;
using Garvanex.D2D;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Ui;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;
using SharpDX;
using Color = SharpDX.Color;
using Size2F = SharpDX.Size2F;
using VecSharpDX = SharpDX.Vector2;
using D2DImage = SharpDX.Direct2D1.Bitmap;
using GdiImage = System.Drawing.Image;
using CentralServer;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors {
    [View(typeof(CounterPropertiesView))]
    class GarvanexCounterUiProperties : ChangeableViewModel, IUiProperties {
	/// <summary>
	/// Null after the one-argument constructor, so resource selection is then unfiltered by server
	/// and has no channel id.
	/// </summary>
	private readonly VideoAnalyticsViewModel _videoAnalyticsViewModel;

	public GarvanexCounterUiProperties(GarvanexCounter owner, VideoAnalyticsViewModel videoAnalyticsViewModel) {
	    Owner = owner;
	    _videoAnalyticsViewModel = videoAnalyticsViewModel;
	    DeleteCommand = new HardCommand(() => videoAnalyticsViewModel.RemoveItem(owner));
	    SelectResourceIdCommand = new HardCommand(ExecuteSelectResourceIdCommand);
	}

	/// <summary>
	/// DeleteCommand stays null with this constructor.
	/// </summary>
	public GarvanexCounterUiProperties(GarvanexCounter owner) {
	    Owner = owner;
	    SelectResourceIdCommand = new HardCommand(ExecuteSelectResourceIdCommand);
	}

	public event EventHandler Updated;

	[NotifyPropertyChanged(false)]
	public string FontName {
	    get => Owner.FontName;
	    set {
		Owner.FontName = value;
		RaiseUpdated();
	    }
	}

	[NotifyPropertyChanged(false)]
	public double FontSize {
	    get => Owner.FontSize;
	    set {
		Owner.FontSize = value;
		RaiseUpdated();
	    }
	}

	[NotifyPropertyChanged(false)]
	public bool IsLabelSet {
	    get => Owner.IsLabelSet;
	    set {
		Owner.IsLabelSet = value;
		RaiseUpdated();
	    }
	}

	[NotifyPropertyChanged(false)]
	public string Label {
	    get => Owner.Label;
	    set {
		Owner.Label = value;
		RaiseUpdated();
	    }
	}

	[NotifyPropertyChanged(false)]
	public System.Drawing.Color ForeColor {
	    // Alpha is forced to 0xff so the color editor shows an opaque color; transparency is
	    // edited only through ForeOpacity.
	    get => System.Drawing.Color.FromArgb(0xff, Owner.ForeColor.ToColor());
	    set {
		// Keeps the owner's current alpha: A = 128 is passed as 128/255 ≈ 0.502, so only the RGB
		// part changes.
		Owner.ForeColor = new Color((Vector3) value.ToColor().ToColor3(), Owner.ForeColor.A / 255.0f);
		RaiseUpdated();
	    }
	}

	public ICommand DeleteCommand { get; }

	[NotifyPropertyChanged(false)]
	public int LinkedResourceId {
	    get => Owner.LinkedResourceId;

	    set {
		Owner.LinkedResourceId = value;
		RaiseUpdated();
	    }
	}

	[NotifyPropertyChanged(false)]
	public UiPointF Location {
	    get {
		VecSharpDX point = Owner.RelativeLocation;
		// Rounded to three decimals for display, e.g. 0.123456 shows as 0.123; the setter stores
		// what it receives without rounding.
		return new UiPointF((float) Math.Round(point.X, 3), (float) Math.Round(point.Y, 3));
	    }
	    set {
		Owner.RelativeLocation = new VecSharpDX(value.X, value.Y);
		RaiseUpdated();
	    }
	}

	[NotifyPropertyChanged(false)]
	public byte ForeOpacity {
	    get => Owner.ForeColor.A;

	    set {
		// Scales the 0–255 byte to 0..1 and keeps RGB: 255 gives 1.0 (opaque), 0 gives 0.0.
		Owner.ForeColor = new Color((Vector3) Owner.ForeColor.ToColor3(), value/255.0f);
		RaiseUpdated();
	    }
	}

	public GarvanexCounter Owner { get; }

	public ICommand SelectResourceIdCommand { get; }

	[NotifyPropertyChanged(false)]
	public System.Drawing.SizeF Size {
	    get {
		Size2F size = this.Owner.RelativeSize;
		// Same three-decimal rounding as Location.
		return new System.Drawing.SizeF((float) Math.Round(size.Width, 3), (float) Math.Round(size.Height, 3));
	    }
	    set {
		Owner.RelativeSize = value.ToSize2F();
		RaiseUpdated();
	    }
	}

	[NotifyPropertyChanged(false)]
	public string Title => Owner.Title;

	[NotifyPropertyChanged(false)]
	public string Type => Garvanex.Infrastructure.Tools.DxHtmlTools.AppendImageTag("", ImageType.Counter16) + " " + Resources.GarvanexCounterUiProperties_Type_Counter;

	IUiPropertiesProvider IUiProperties.Owner => Owner;

	public void UpdateOwner() {
	}

	/// <summary>
	/// Fix reports success in every case, since counters have no validation rules here.
	/// </summary>
	public bool Fix() {
	    return true;
	}

	/// <summary>
	/// Update runs before the event, so handlers of Updated see the refreshed state.
	/// </summary>
	public void RaiseUpdated() {
	    Update();
	    OnUpdated();
	}

	protected virtual void OnUpdated() {
	    Updated?.Invoke(this, EventArgs.Empty);
	}

	private void ExecuteSelectResourceIdCommand()
	{
	    // Server id 0 means no filtering: the lambda below then lists every VCA and software
	    // counter.
	    int serverId = _videoAnalyticsViewModel?.DeviceChannel?.ServerId ?? 0;
	    // The current link is passed in so the picker starts with that id selected.
	    IResource selectedResource = new Resource(ResourceType.resty_altresourceable_9998) { Id = LinkedResourceId };
	    var types = new List<CSObjectTypes> { CSObjectTypes.DeviceChannel, CSObjectTypes.VCACounter, CSObjectTypes.SoftwareCounter, CSObjectTypes.altresourceable};

	    IReadOnlyEntitySet entitySet;

	    // When Refresh returns no value, the command ends without opening the picker.
	    if (!Globals.CurrentSession.DataReader.Refresh(types).HasValue)
	    {
		return;
	    }

	    entitySet = Globals.CurrentSession.DataReader.Cache;

	    if (Utils.SelectAddableResource(ref selectedResource, Resources.CounterLinkedResourceEditor_SelectAddableResource_Caption, Resources.CounterLinkedResourceEditor_SelectAddableResource_TableCaption,
		    () =>
		    {
			var addableResources = new List<IResource>();
			// With a server id set, a counter is listed only if its parent server id can be
			// resolved and equals that id; counters whose server cannot be resolved are left out.
			addableResources.AddRange(entitySet.GetReadOnlyEntityMap<VcaCounter>().Values.Where(x => serverId == 0 || entitySet.TryGetServerId(x.Id, out var parentServerId) && parentServerId == serverId));
			addableResources.AddRange(entitySet.GetReadOnlyEntityMap<SoftwareCounter>().Values.Where(x => serverId == 0 || entitySet.TryGetServerId(x.Id, out var parentServerId) && parentServerId == serverId));
			return addableResources;
		    }, new DefaultResource(CSObjectTypes.VCACounter, ResourceType.resty_vcacounter_109, Resources.None, 0), new List<ResourceType> { ResourceType.resty_vcacounter_109, ResourceType.resty_softwarecounter_118 }, true,
		    new ResourceContext() { DeviceChannelId = _videoAnalyticsViewModel?.DeviceChannel?.Id }))
	    {
		// Runs only when the picker reports a confirmed selection; the chosen id replaces the
		// link.
		LinkedResourceId = selectedResource.Id;
		RaiseUpdated();
	    }
	}
    }
}
