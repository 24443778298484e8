/*
 * Bundles a WPF Canvas with a Shapes Rectangle so both travel as one argument.
 */
using System.Windows.Controls;
using System.Windows.Shapes;

namespace DraroDex.Plugins.OSS.Models.Parameter
{
    public class CanvasRectangleParameters
    {
        public Canvas Canvas { get; set; }
        public Rectangle Rectangle { get; set; }
    }
}
