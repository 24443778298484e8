/*
 * Gives the window its own title-bar behaviour: the header border drags it, a double-click toggles
 * maximized and normal, and dragging while maximized restores it under the cursor. The
 * restoreIfMove flag links three header handlers. A left press sets it, the first move uses it,
 * and a release clears it. SwitchState keeps the restore and maximize buttons in step with
 * WindowState, and closing disposes the view model.
 */
using System;
using System.Linq;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.SampleApp.ViewModels;
using System.Windows;
using System.Windows.Controls;
using DraroDex.Plugins.OSS.Views;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.SampleApp.Views
{
    /// <summary>
    /// Interaction logic for SampleAppView.xaml
    /// </summary>
    public partial class SampleAppView : Window
    {
        private bool restoreIfMove;

        public SampleAppView()
        {
            InitializeComponent();

            InitHeader();

            // Shows the button pair that SwitchState uses for the Maximized state.
            btnRestore.Visibility = Visibility.Visible;
            btnMaximize.Visibility = Visibility.Collapsed;
        }

        private void InitHeader()
        {
            // The call also subscribes the press handler; the value it returns is the flag it has
            // just cleared.
            restoreIfMove = CanBorderMouseLeftButtonDown();
            BorderHeader.MouseLeftButtonUp += (s, e) =>
             {
                 restoreIfMove = false;
             };
            BorderHeader.MouseMove += (s, e) =>
           {
               if (restoreIfMove)
               {
                   restoreIfMove = false;

                   // Centres the restored width under the pointer and clamps it to the primary
                   // screen. For example, pointer 900 with width 800 gives left 500, and pointer
                   // 100 gives -300, clamped to 0. Pointer 1800 on a 1920 screen gives 1400, moved
                   // back to 1120.
                   double mouseX = e.GetPosition(this).X;
                   double width = RestoreBounds.Width;
                   double left = mouseX - (width / 2);

                   if (left < 0)
                       left = 0;
                   else if (left + width > SystemParameters.PrimaryScreenWidth)
                       left = SystemParameters.PrimaryScreenWidth - width;

                   // The window leaves Maximized first, is placed at the top edge, then keeps
                   // moving with the still-held button.
                   this.WindowState = WindowState.Normal;
                   this.Left = left;
                   this.Top = 0;
                   this.DragMove();
               }
           };
        }

        private bool CanBorderMouseLeftButtonDown()
        {
            restoreIfMove = false;
            BorderHeader.MouseLeftButtonDown += (s, e) =>
            {
                // A double-click toggles state only when the window is resizable.
                if (e.ClickCount == 2) 
                {
                    if (ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip)
                        SwitchState();
                }
                else 
                {
                    // A single press always drags; when maximized, the flag makes the next move
                    // restore first.
                    if (WindowState == WindowState.Maximized)
                        restoreIfMove = true;
                    DragMove();
                }
            };
            return restoreIfMove;
        }

        private void SwitchState()
        {
            // Only Normal and Maximized are switched; from Minimized nothing changes except
            // MaxHeight.
            switch (WindowState)
            {
                case WindowState.Normal:
                    WindowState = WindowState.Maximized;
                    btnRestore.Visibility = Visibility.Visible;
                    btnMaximize.Visibility = Visibility.Collapsed;
                    
                    break;
                case WindowState.Maximized:
                    WindowState = WindowState.Normal;
                    btnRestore.Visibility = Visibility.Collapsed;
                    btnMaximize.Visibility = Visibility.Visible;
                    
                    break;
            }

            // The cast throws if DataContext is not a SampleAppViewModel.
            var viewModel = (SampleAppViewModel)this.DataContext;
            viewModel.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
        }

        private void Maximize_Click(object sender, RoutedEventArgs e)
        {
            SwitchState();
        }

        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            SwitchState();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = (SampleAppViewModel)this.DataContext;
            if (viewModel.MenuSelected == null)
                return;

            if (!viewModel.ListMenuSelected.Contains(viewModel.MenuSelected) && viewModel.MenuSelected.Id == 2)
            {
                
            }
        }

        private void SampleAppWindow_Closed(object sender, EventArgs e)
        {
            var viewModel = (SampleAppViewModel)this.DataContext;
            viewModel.Dispose();
        }
    }
}
