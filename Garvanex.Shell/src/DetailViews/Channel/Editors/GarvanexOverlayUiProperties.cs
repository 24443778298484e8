/*
 * Adapts video overlay items for a property panel. Every property reads from Owner and writes
 * straight back to it, then calls RaiseUpdated, which runs the base model's Update and raises
 * Updated. The generic base holds the owner, the optional delete command and the shared title. It
 * also provides colour helpers that split a SharpDX colour into an opaque System.Drawing colour
 * and a separate alpha byte. Subclasses for zones, lines, portals and POS outputs add their own
 * properties, and each gives Fix its own minimum.
 */
using System;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using SD = SharpDX;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// Property-panel adapter of an overlay item. Setters write through to Owner and raise
    /// Updated so the scene redraws.
    /// </summary>
    internal abstract class GarvanexOverlayUiProperties<T> : ChangeableViewModel, IUiProperties where T : VideoOverlayItem, IUiPropertiesProvider
    {
        protected GarvanexOverlayUiProperties(T owner, VideoAnalyticsViewModel videoAnalyticsViewModel)
        {
            Owner = owner;
            if (videoAnalyticsViewModel != null)
            {
                // Executing the command asks the analytics model to remove this owner, and it can
                // run only while the owner reports itself removable. Without an analytics model no
                // command is created.
                DeleteCommand = new HardCommand(() => videoAnalyticsViewModel.RemoveItem(owner), () => owner.IsRemovable);
            }
        }

        public T Owner { get; }

        /// <summary>
        /// The explicit implementation exposes the typed Owner through the interface's untyped
        /// member.
        /// </summary>
        IUiPropertiesProvider IUiProperties.Owner => Owner;

        /// <summary>
        /// Null when the item is edited without the analytics editor.
        /// </summary>
        public ICommand DeleteCommand { get; }

        [NotifyPropertyChanged(false)]
        public string Title
        {
            get => Owner.Title;
            set
            {
                Owner.Title = value;
                RaiseUpdated();
            }
        }

        public event EventHandler Updated;

        /// <summary>
        /// Setters already write through, so this only tells the listeners.
        /// </summary>
        public void UpdateOwner()
        {
            RaiseUpdated();
        }

        /// <summary>
        /// False when the item's shape cannot be stored as it is.
        /// </summary>
        public abstract bool Fix();

        public void RaiseUpdated()
        {
            // Every setter in this file ends here after writing to Owner, so any listener of
            // Updated always reads the new value.
            Update();
            Updated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The colour as the colour editor shows it: always opaque, alpha is edited separately.
        /// </summary>
        protected static System.Drawing.Color Opaque(SD.Color color)
        {
            // Example: a SharpDX colour (10, 20, 30) with alpha 128 is shown as ARGB (255, 10, 20,
            // 30); the alpha stays on the owner.
            return System.Drawing.Color.FromArgb(255, color.R, color.G, color.B);
        }

        /// <summary>
        /// The editor's colour with the alpha the item had.
        /// </summary>
        protected static SD.Color WithAlpha(System.Drawing.Color color, byte alpha)
        {
            // SharpDX.Color takes red, green, blue, then alpha, whereas System.Drawing's FromArgb
            // takes alpha first.
            return new SD.Color(color.R, color.G, color.B, alpha);
        }
    }

    /// <summary>
    /// Zone properties: colour and opacity both map onto BackColor, while the presence, absence and
    /// intersection values pass straight through.
    /// </summary>
    internal class GarvanexPolygonUiProperties : GarvanexOverlayUiProperties<GarvanexPolygon>
    {
        public GarvanexPolygonUiProperties(GarvanexPolygon owner, VideoAnalyticsViewModel videoAnalyticsViewModel)
            : base(owner, videoAnalyticsViewModel)
        {
        }

        [NotifyPropertyChanged(false)]
        public System.Drawing.Color Color
        {
            get => Opaque(Owner.BackColor);
            set
            {
                // Only RGB comes from the editor; alpha is read from the current colour. Example:
                // back colour (10, 20, 30, 128) set to red becomes (255, 0, 0, 128).
                Owner.BackColor = WithAlpha(value, Owner.BackColor.A);
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public byte Opacity
        {
            get => Owner.BackColor.A;
            set
            {
                // The reverse of Color: RGB is kept and only alpha changes, so opacity 64 on (10,
                // 20, 30, 128) gives (10, 20, 30, 64).
                Owner.BackColor = WithAlpha(Opaque(Owner.BackColor), value);
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public int ObjectPresenceTime
        {
            get => Owner.ObjectPresenceTime;
            set
            {
                Owner.ObjectPresenceTime = value;
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public int ObjectAbsenceTime
        {
            get => Owner.ObjectAbsenceTime;
            set
            {
                Owner.ObjectAbsenceTime = value;
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public int ObjectIntersectionThreshold
        {
            get => Owner.ObjectIntersectionThreshold;
            set
            {
                Owner.ObjectIntersectionThreshold = value;
                RaiseUpdated();
            }
        }

        /// <summary>
        /// A zone needs at least three corners.
        /// </summary>
        public override bool Fix() => Owner.Points.Length >= 3;
    }

    internal class GarvanexPolylineUiProperties : GarvanexOverlayUiProperties<GarvanexPolyline>
    {
        public GarvanexPolylineUiProperties(GarvanexPolyline owner, VideoAnalyticsViewModel videoAnalyticsViewModel)
            : base(owner, videoAnalyticsViewModel)
        {
        }

        [NotifyPropertyChanged(false)]
        public System.Drawing.Color Color
        {
            get => Opaque(Owner.Color);
            set
            {
                // The same RGB and alpha split as the zone's back colour, applied to the line
                // colour.
                Owner.Color = WithAlpha(value, Owner.Color.A);
                RaiseUpdated();
            }
        }

        /// <summary>
        /// A line needs two points.
        /// </summary>
        public override bool Fix() => Owner.Points.Length >= 2;
    }

    internal class GarvanexPortalUiProperties : GarvanexOverlayUiProperties<GarvanexPortal>
    {
        public GarvanexPortalUiProperties(GarvanexPortal owner, VideoAnalyticsViewModel videoAnalyticsViewModel)
            : base(owner, videoAnalyticsViewModel)
        {
        }

        [NotifyPropertyChanged(false)]
        public ShapeType ShapeType
        {
            get => Owner.ShapeType;
            set
            {
                Owner.ShapeType = value;
                // AcceptShape runs after the new type is stored and before listeners are told of
                // the change.
                Owner.AcceptShape();
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public int LinkedResourceId
        {
            get => Owner.LinkedResourceId;
            set
            {
                Owner.LinkedResourceId = value;
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public System.Drawing.Color BackColor
        {
            get => Opaque(Owner.BackColor);
            set
            {
                // BackColor and BackOpacity split BackColor the same way as the zone does.
                Owner.BackColor = WithAlpha(value, Owner.BackColor.A);
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public byte BackOpacity
        {
            get => Owner.BackColor.A;
            set
            {
                Owner.BackColor = WithAlpha(Opaque(Owner.BackColor), value);
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public System.Drawing.Color ForeColor
        {
            get => Opaque(Owner.ForeColor);
            set
            {
                // ForeColor keeps the alpha it had, but no separate opacity property is offered
                // for it in this class.
                Owner.ForeColor = WithAlpha(value, Owner.ForeColor.A);
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public string FontName
        {
            get => Owner.FontName;
            set
            {
                Owner.FontName = value;
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public double FontSize
        {
            get => Owner.FontSize;
            set
            {
                Owner.FontSize = value;
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public string Label
        {
            get => Owner.Label;
            set
            {
                Owner.Label = value;
                // IsLabelSet follows the text: null or "" clears it, and any other string sets it.
                Owner.IsLabelSet = !string.IsNullOrEmpty(value);
                RaiseUpdated();
            }
        }

        /// <summary>
        /// A portal is a closed shape: three corners at least.
        /// </summary>
        public override bool Fix() => Owner.Points.Length >= 3;
    }

    internal class GarvanexPosOutputUiProperties : GarvanexOverlayUiProperties<GarvanexPosOutput>
    {
        public GarvanexPosOutputUiProperties(GarvanexPosOutput owner, VideoAnalyticsViewModel videoAnalyticsViewModel)
            : base(owner, videoAnalyticsViewModel)
        {
        }

        [NotifyPropertyChanged(false)]
        public int LineCount
        {
            get => Owner.LineCount;
            set
            {
                Owner.LineCount = value;
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public int LineTimeout
        {
            get => Owner.LineTimeout;
            set
            {
                Owner.LineTimeout = value;
                RaiseUpdated();
            }
        }

        [NotifyPropertyChanged(false)]
        public System.Drawing.Color TextColor
        {
            // There is no Opaque and WithAlpha split here: the colour, alpha included, passes to
            // and from Owner unchanged.
            get => Owner.TextColor;
            set
            {
                Owner.TextColor = value;
                RaiseUpdated();
            }
        }

        /// <summary>
        /// At least one line must be shown, in a box with an area.
        /// </summary>
        public override bool Fix() => Owner.LineCount > 0 && Owner.Size.Width > 0 && Owner.Size.Height > 0;
    }
}
