using System;
using System.Drawing;

namespace Garvanex.Controls
{
    public static class ColorTools
    {
        /// <summary>
        /// Moves the colour towards white (factor &gt; 0) or black (factor &lt; 0); factor is -1..1.
        /// </summary>
        public static Color ChangeColorBrightness(this Color color, float correctionFactor)
        {
            float red = color.R, green = color.G, blue = color.B;

            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return Color.FromArgb(color.A, (int)Math.Min(255, red), (int)Math.Min(255, green), (int)Math.Min(255, blue));
        }
    }
}
