using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Garvanex.Shell.Views.DetailViews.LayoutTemplate
{
    /// <summary>
    /// One viewport of a layout template: its rectangle as fractions of the screen.
    /// </summary>
    public class LayoutViewPort
    {
        public Rect Rect { get; set; }
    }

    /// <summary>
    /// Reads and writes the viewports a layout template keeps in its Screens text.
    /// </summary>
    public static class LayoutTemplateScreens
    {
        public static IList<LayoutViewPort> GetScreens(this CentralServer.LayoutTemplate template)
        {
            if (string.IsNullOrWhiteSpace(template.Screens))
            {
                return new List<LayoutViewPort>();
            }

            return template.Screens
                .Split(';')
                .Select(screen => screen.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray())
                .Select(values => new LayoutViewPort { Rect = new Rect(values[0], values[1], values[2], values[3]) })
                .ToList();
        }

        public static void SetScreens(this CentralServer.LayoutTemplate template, IEnumerable<LayoutViewPort> screens)
        {
            template.Screens = string.Join(";", screens.Select(x => string.Join(",",
                new[] { x.Rect.X, x.Rect.Y, x.Rect.Width, x.Rect.Height }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)))));
        }
    }
}
