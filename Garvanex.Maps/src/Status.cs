/*
 * Holds a single settable color and nothing else.
 */
using System.Drawing;

namespace Garvanex.Maps
{
    class Status
    {
        public Color Color { get; set; }
    }
}
