/*
 * Wraps one list of WPF controls, created empty at construction.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Models.Parameter
{
    public class ControlsParameter
    {
        public List<Control> ListControls { get; set; } = new List<Control>();
    }
}
