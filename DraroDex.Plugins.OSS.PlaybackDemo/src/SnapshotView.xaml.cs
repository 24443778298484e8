/*
 * Code-behind of the snapshot dialog. It forwards window and canvas mouse events to the commands
 * of whichever SnapshotViewModel is the DataContext, and it answers that view model's close and
 * size requests. Its subscriptions follow the DataContext, moving from the old view model to the
 * new one whenever it changes.
 */
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.PlaybackDemo.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.PlaybackDemo
{
    /// <summary>
    /// Interaction logic for SnapshotView.xaml: the snapshot dialog of the demo player. The window
    /// events go to the SnapshotViewModel commands; the view closes itself and reports the canvas
    /// and picture sizes when the view model asks.
    /// </summary>
    public partial class SnapshotView : Window
    {
        public SnapshotView()
        {
            InitializeComponent();
            DataContextChanged += SnapshotView_DataContextChanged;
            // Handlers read ViewModel at event time, so they follow DataContext changes. With no
            // view model, or with a command that refuses the parameter, the event is dropped.
            ContentRendered += (s, e) => Execute(ViewModel?.WindowContentRenderedCommand, e);
            // Mouse commands receive the event args and canvasImage together, wrapped in one
            // ObjectEventParameter.
            canvasImage.MouseLeftButtonDown += (s, e) => Execute(ViewModel?.CanvasImageMouseDownCommand, new ObjectEventParameter(e, canvasImage));
            canvasImage.MouseMove += (s, e) => Execute(ViewModel?.CanvasImageMouseMoveCommand, new ObjectEventParameter(e, canvasImage));
            canvasImage.MouseLeftButtonUp += (s, e) => Execute(ViewModel?.CanvasImageMouseUpCommand, new ObjectEventParameter(e, canvasImage));
            radioFullImage.Checked += (s, e) => Execute(ViewModel?.FullImageCheckedCommand, e);
        }

        private SnapshotViewModel ViewModel => DataContext as SnapshotViewModel;

        private static void Execute(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        private void SnapshotView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is SnapshotViewModel oldViewModel)
            {
                // Unhooking the old view model stops it from closing this window or reading its
                // sizes after it has been replaced.
                oldViewModel.RequestClose -= ViewModel_RequestClose;
                oldViewModel.RequestGetActualSize -= ViewModel_RequestGetActualSize;
            }
            if (e.NewValue is SnapshotViewModel newViewModel)
            {
                newViewModel.RequestClose += ViewModel_RequestClose;
                newViewModel.RequestGetActualSize += ViewModel_RequestGetActualSize;
            }
        }

        private void ViewModel_RequestClose(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewModel_RequestGetActualSize(object sender, EventArgs e)
        {
            // Writes the sizes straight into the requesting view model; before layout has run,
            // ActualWidth and ActualHeight are 0.
            var viewModel = (SnapshotViewModel)sender;
            viewModel.CanvasActualWidth = canvasImage.ActualWidth;
            viewModel.CanvasActualHeight = canvasImage.ActualHeight;
            viewModel.SnapshowActualWidth = imageSnapshot.ActualWidth;
            viewModel.SnapshotActualHeight = imageSnapshot.ActualHeight;
        }
    }
}
