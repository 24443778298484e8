using System.ComponentModel;
using System.Globalization;

namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// A point shown in a property grid as "X; Y" with expandable X and Y.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public struct UiPointF
    {
        public UiPointF(float x, float y)
            : this()
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:0.##}; {1:0.##}", X, Y);
        }
    }
}
