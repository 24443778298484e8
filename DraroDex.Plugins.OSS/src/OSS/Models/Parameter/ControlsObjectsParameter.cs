/*
 * Carries a list of WPF controls and a list of objects, both created empty so neither starts null.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Models.Parameter
{
    public class ControlsObjectsParameter
    {
        public List<Control> Controls { get; set; } = new List<Control>();

        public List<object> Objects { get; set; } = new List<object>();
    }
}
