using System;
using System.ComponentModel;
using System.Drawing;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// View model of a dialog: caption, icon, result, and the request to close.
    /// </summary>
    public interface IDialogViewModel : IViewModel
    {
        string Caption { get; }

        Bitmap IconBitmap { get; }

        ViewDialogResult Result { get; }

        bool IsClosed { get; }

        /// <summary>
        /// Raised before closing; a handler may cancel.
        /// </summary>
        event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// Raised once the dialog is to go away; the host closes its window.
        /// </summary>
        event EventHandler<ClosedEventArgs> Closed;

        bool Close(bool result);
    }

    public class DialogViewModel : ChangeableViewModel, IDialogViewModel
    {
        private string _caption;
        private Bitmap _iconBitmap;

        public DialogViewModel()
        {
            Result = new ViewDialogResult(false);
        }

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ClosedEventArgs> Closed;

        public string Caption
        {
            get => _caption;
            set => SetProperty(ref _caption, value);
        }

        public virtual Bitmap IconBitmap
        {
            get => _iconBitmap;
            set => SetProperty(ref _iconBitmap, value);
        }

        public ViewDialogResult Result { get; protected set; }

        public bool IsClosed { get; private set; }

        /// <summary>
        /// When set, closing with false keeps the result as it is (for example accepted by an
        /// earlier Apply) instead of resetting it.
        /// </summary>
        protected bool KeepCancelButtonResult { get; set; }

        /// <summary>
        /// Makes a closed dialog closable again, for a host window that is shown once more.
        /// </summary>
        internal void Reopen()
        {
            IsClosed = false;
        }

        /// <summary>
        /// Sets the result and asks the host to close; returns false when a Closing handler
        /// refused or the dialog is closed already.
        /// </summary>
        public bool Close(bool result)
        {
            if (IsClosed)
                return false;

            var e = new ClosingEventArgs(result);
            Closing?.Invoke(this, e);
            if (e.Cancel)
                return false;

            if (result)
                Result.IsSuccess = true;
            else if (!KeepCancelButtonResult)
                Result.Reset();

            IsClosed = true;
            Closed?.Invoke(this, new ClosedEventArgs(result));
            return true;
        }
    }

    /// <summary>
    /// Closing of a dialog, which a handler may cancel; IsAccepted tells whether it closes with OK.
    /// </summary>
    public class ClosingEventArgs : CancelEventArgs
    {
        public ClosingEventArgs(bool isAccepted)
        {
            IsAccepted = isAccepted;
        }

        public bool IsAccepted { get; }
    }

    /// <summary>
    /// A dialog went away; IsAccepted tells whether it closed with OK.
    /// </summary>
    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(bool isAccepted)
        {
            IsAccepted = isAccepted;
        }

        public bool IsAccepted { get; }
    }
}
