/*
 * Stores a control's two style settings and re-applies the shared look to the owning control
 * whenever either one changes. The interfaces let any control expose these settings, and
 * Ui.ApplyControlStyle reads them back through IGarvanexControl. Each setter ignores a value equal
 * to the current one, so OnChanged runs only on a real change: it first restyles the owner and
 * then raises Changed.
 */
using System;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// Style settings every Garvanex control carries.
    /// </summary>
    public interface IGarvanexControlProperties
    {
        ControlStyleKind ControlStyle { get; set; }

        Style UiStyleConrtollerStyle { get; set; }
    }

    /// <summary>
    /// A control that carries <see cref="GarvanexControlProperties"/>.
    /// </summary>
    public interface IGarvanexControl
    {
        IGarvanexControlProperties GarvanexControlProperties { get; }
    }

    /// <summary>
    /// The style of one control; a change re-applies the look to the owning control.
    /// </summary>
    public class GarvanexControlProperties : IGarvanexControlProperties
    {
        /// <summary>
        /// May be null; in that case a change only raises Changed.
        /// </summary>
        private readonly System.Windows.Forms.Control _owner;
        private ControlStyleKind _controlStyle;
        private Style _uiStyleConrtollerStyle;

        public GarvanexControlProperties(System.Windows.Forms.Control owner)
        {
            _owner = owner;
        }

        public event EventHandler Changed;

        public ControlStyleKind ControlStyle
        {
            get => _controlStyle;
            set
            {
                if (_controlStyle == value)
                    return;

                _controlStyle = value;
                OnChanged();
            }
        }

        public Style UiStyleConrtollerStyle
        {
            get => _uiStyleConrtollerStyle;
            set
            {
                if (_uiStyleConrtollerStyle == value)
                    return;

                _uiStyleConrtollerStyle = value;
                OnChanged();
            }
        }

        private void OnChanged()
        {
            // Ui.ApplyControlStyle(Control) reads the properties the owner exposes through
            // IGarvanexControl, so the owner is restyled only if it implements that interface and
            // returns non-null properties.
            if (_owner != null)
                Ui.ApplyControlStyle(_owner);

            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
