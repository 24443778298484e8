/*
 * Provides a one-shot attached trigger: setting AutoScrollToTop to true on a ScrollViewer scrolls
 * it to the top, and the value then drops back to false so the next true fires again. Elements
 * that are not ScrollViewers are ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Common.Helper
{
    public class ScrollViewerBehavior
    {
        public static readonly DependencyProperty AutoScrollToTopProperty =
          DependencyProperty.RegisterAttached("AutoScrollToTop", typeof(bool), typeof(ScrollViewerBehavior),
            new PropertyMetadata(false, (o, e) =>
            {
                var scrollViewer = o as ScrollViewer;
                if (scrollViewer == null)
                    return;

                if ((bool)e.NewValue == true)
                {
                    scrollViewer.ScrollToTop();
                    // SetCurrentValue resets the value without replacing any binding. If the value
                    // stayed true, setting true again would raise no change, and the viewer would
                    // never scroll again.
                    o.SetCurrentValue(AutoScrollToTopProperty, false);
                }
            }));

        public static bool GetAutoScrollToTop(DependencyObject obj) =>
            (bool)obj.GetValue(AutoScrollToTopProperty);

        public static void SetAutoScrollToTop(DependencyObject obj, bool value) =>
            obj.SetValue(AutoScrollToTopProperty, value);
    }
}
