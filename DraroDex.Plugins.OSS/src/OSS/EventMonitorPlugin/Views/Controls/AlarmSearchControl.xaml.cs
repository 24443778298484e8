/*
 * Code-behind for a control with a preset list. Mouse-wheel turns over that list are passed on to
 * the list's parent, so the wheel reaches the parent instead of stopping at the list, and any
 * error is logged with the method name. A menu item's click hands that item to
 * CallBack.DeletePresetCB.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Interaction logic for AlarmSearchControl.xaml
    /// </summary>
    public partial class AlarmSearchControl : UserControl
    {
        public AlarmSearchControl()
        {
            InitializeComponent();
        }

        private void FilterPresetList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var ownerListBox = (ListBox)sender;
                if (ownerListBox != null && !e.Handled)
                {
                    // Marking the preview as handled keeps the list from scrolling itself; a fresh
                    // MouseWheelEvent is then raised from the parent and bubbles up from there.
                    e.Handled = true;
                    MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                    eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                    eventArg.Source = sender;
                    // Parent is the logical parent; if it is null or not a UIElement, the cast or
                    // RaiseEvent throws and the catch only logs it, so the wheel turn is lost.
                    var parent = (UIElement)((Control)sender).Parent;
                    parent.RaiseEvent(eventArg);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // A sender that is not a MenuItem reaches the callback as null.
            CallBack.DeletePresetCB(sender as MenuItem);
        }
    }
}
