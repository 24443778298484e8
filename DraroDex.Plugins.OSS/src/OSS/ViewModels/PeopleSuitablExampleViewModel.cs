/*
 * View model for a custom window title bar. It exposes close, maximize, minimize, restore and
 * left-click commands, each a RelayCommand whose can-execute check always returns true. Maximize,
 * restore and double-click set WindowState and the two visibility flags together, so the flags
 * stay opposite and only one of the maximize/restore buttons shows. Close and the click handler
 * cast the command parameter, so the view must pass the Window itself, or an ObjectEventParameter
 * wrapping one.
 */
using DraroDex.Plugins.OSS.Models.Parameter;
using System;
using System.Windows;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    internal class PeopleSuitablExampleViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts true, with restore false, to match a window that opens in the Normal state.
        /// </summary>
        bool _IsVisibleMaximize = true;
        bool _IsVisibleRestore;
        /// <summary>
        /// Defaults to WindowState.Normal, the enum's zero value, until a command changes it.
        /// </summary>
        WindowState _WindowState;


        #region ButtonTitlebar
        public ICommand CloseCommand { get; set; }
        public ICommand MaximizeCommand { get; set; }
        public ICommand MinimizeCommand { get; set; }

        public ICommand RestoreCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        #endregion

        #region GetterSetter
        public bool IsVisibleRestore
        {
            get { return _IsVisibleRestore; }
            set
            { 
                _IsVisibleRestore = value; 
                OnPropertyChanged("IsVisibleRestore");
            }
        }

        public bool IsVisibleMaximize
        {
            get { return _IsVisibleMaximize; }
            set
            {
                _IsVisibleMaximize = value; 
                OnPropertyChanged("IsVisibleMaximize");
            }
        }

        public WindowState WindowState
        {
            get { return _WindowState; }
            set
            { 
                _WindowState = value; 
                OnPropertyChanged("WindowState");
            }
        }
        #endregion

        public PeopleSuitablExampleViewModel()
        {
            CloseCommand = new RelayCommand<object>(param => true,new Action<object>((param) => CloseWindow(param)));
            MaximizeCommand = new RelayCommand<object>(param => true, new Action<object>((param) => MaximizeWindow()));
            MinimizeCommand = new RelayCommand<object>(param => true, new Action<object>((param) => MinimizeWindow()));
            RestoreCommand = new RelayCommand<object>(param => true, new Action<object>((param) => RestoreWindow()));
            MouseLeftButtonDownCommand = new RelayCommand<object>(param => true, new Action<object>((param) => MouseLeftButtonDown(param)));
        }

        private void CloseWindow(object sender)
        {            
            // The command parameter must be the Window; any other object throws
            // InvalidCastException here.
            Window win = (Window) sender;
            win.Close();
        }

        private void MaximizeWindow()
        {
            WindowState = WindowState.Maximized;
            IsVisibleRestore =true;
            IsVisibleMaximize = false;
        }

        private void MinimizeWindow()
        {
            // The visibility flags are left as they were, so the maximize/restore button keeps
            // showing the state the window had before minimizing.
            WindowState = WindowState.Minimized; 
        }

        private void RestoreWindow()
        {
            WindowState = WindowState.Normal;
            IsVisibleRestore = false;
            IsVisibleMaximize = true;
        }

        private void MouseLeftButtonDown(object e)
        {
            // Expects an ObjectEventParameter whose EventArgs is MouseButtonEventArgs and whose
            // Param is the Window; any other shape makes these casts throw.
            var ew = (ObjectEventParameter)e;
            MouseButtonEventArgs ee = (MouseButtonEventArgs)ew.EventArgs;
            Window w = (Window)ew.Param;
            //Single click
            if (ee.ClickCount == 1)
            {
                // A single press hands off to DragMove so the window follows the mouse while the
                // button is held.
                w.DragMove();
            }
            //Double click
            if (ee.ClickCount == 2)
            {
                // Toggles using the same steps as RestoreWindow or MaximizeWindow; a minimized
                // window goes to the else branch and is maximized.
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                    IsVisibleRestore = false;
                    IsVisibleMaximize = true;
                }
                else
                {
                    WindowState = WindowState.Maximized;
                    IsVisibleRestore = true;
                    IsVisibleMaximize = false;
                }
            }

        }
    }
}
