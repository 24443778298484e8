using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Base of the plug-in's view models: property-change notification and the dispose pattern.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        private bool _Disposed;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string functionName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(functionName));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Derived classes release their resources here and call the base last.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
            {
                return;
            }
            if (disposing)
            {
                PropertyChanged = null;
            }
            _Disposed = true;
        }
    }
}
