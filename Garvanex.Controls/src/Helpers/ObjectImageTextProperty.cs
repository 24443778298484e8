using System;
using System.Drawing;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Controls
{
    public static partial class UiGlobals
    {
        /// <summary>
        /// Property kinds of the property grids.
        /// </summary>
        public static class PropertyGrid
        {
            /// <summary>
            /// A property holding an object (an id, a value) shown as a text and an image worked out from it: the text
            /// by <see cref="TextFormatter"/>, the image by <see cref="GetImage"/>. Both follow every change of the value.
            /// </summary>
            public class ObjectImageTextProperty : ImageTextProperty
            {
                private ICustomFormatter _textFormatter;
                private Func<object, Image> _getImage;

                public ObjectImageTextProperty(string caption)
                    : base(caption)
                {
                    PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == nameof(Value))
                            Refresh();
                    };
                }

                public ICustomFormatter TextFormatter
                {
                    get => _textFormatter;
                    set
                    {
                        _textFormatter = value;
                        Refresh();
                    }
                }

                public Func<object, Image> GetImage
                {
                    get => _getImage;
                    set
                    {
                        _getImage = value;
                        Refresh();
                    }
                }

                private void Refresh()
                {
                    // No value (the edited objects differ) leaves no text, so the editor shows its NullText.
                    Text = Value == null ? null : Value.FormatWith(_textFormatter);
                    Image = _getImage?.Invoke(Value);
                }
            }
        }
    }
}
