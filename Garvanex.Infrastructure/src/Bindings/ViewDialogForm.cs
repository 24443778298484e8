using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Window that hosts a view as a dialog. Caption and icon follow the dialog view model; the
    /// window closes when the view model closes, and closing the window cancels the view model.
    /// </summary>
    public class ViewDialogForm : Form
    {
        private readonly Control _view;
        private readonly DialogOptions _options;
        private IDialogViewModel _dialogViewModel;
        private Icon _icon;
        private byte[] _iconPixels;

        public ViewDialogForm(IView view, DialogOptions options)
        {
            _view = view as Control ?? throw new ArgumentException("The view must be a control.", nameof(view));
            _options = options;

            StartPosition = options.StartPosition;
            ShowInTaskbar = options.ShowInTaskbar ?? Application.OpenForms.Count == 0;
            MinimizeBox = false;
            KeyPreview = true;
            Name = _view.Name;

            ClientSize = _view.Size;
            _view.Dock = DockStyle.Fill;
            Controls.Add(_view);

            if (view is IDialogView dialogView)
            {
                AcceptButton = dialogView.AcceptButton;
                CancelButton = dialogView.CancelButton;
            }
        }

        /// <summary>
        /// The result of the dialog view model; without one, a success when the window closed with OK, else
        /// none (null).
        /// </summary>
        public ViewDialogResult Result => _dialogViewModel?.Result ?? (DialogResult == DialogResult.OK ? ViewDialogResult.True : null);

        /// <summary>
        /// Called by <see cref="DialogUtils"/> just before the window is shown: binds to the current
        /// dialog view model, sizes the view and calls the options' hook.
        /// </summary>
        internal void OnShowing()
        {
            Attach(((_view as IDialogView)?.DialogViewModel) ?? (_view as IView)?.ViewModel as IDialogViewModel);
            (_dialogViewModel as DialogViewModel)?.Reopen();

            if (_view is IInitializeView initializeView)
            {
                var screen = Screen.FromPoint(Cursor.Position).WorkingArea.Size;
                initializeView.InitializeView(_view.Size, screen);
                if (!initializeView.InitialSize.IsEmpty)
                    ClientSize = initializeView.InitialSize;
            }

            _options.OnDialogShowing?.Invoke(new DialogShowingArgs(this));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing the window by hand (title bar, Esc without a cancel command) is a cancel of
            // the view model, which may refuse it.
            if (_dialogViewModel != null && !_dialogViewModel.IsClosed && !_dialogViewModel.Close(false))
                e.Cancel = true;

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Attach(null);
                // The view belongs to the caller, which disposes it.
                Controls.Remove(_view);
                _icon?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Attach(IDialogViewModel viewModel)
        {
            if (_dialogViewModel != null)
            {
                _dialogViewModel.Closed -= DialogViewModel_Closed;
                _dialogViewModel.PropertyChanged -= DialogViewModel_PropertyChanged;
            }

            _dialogViewModel = viewModel;
            if (_dialogViewModel == null)
                return;

            _dialogViewModel.Closed += DialogViewModel_Closed;
            _dialogViewModel.PropertyChanged += DialogViewModel_PropertyChanged;
            UpdateCaption();
        }

        private void UpdateCaption()
        {
            Text = _dialogViewModel.Caption ?? string.Empty;
            var bitmap = _dialogViewModel.IconBitmap;
            if (bitmap != null)
                UpdateIcon(bitmap);
        }

        /// <summary>
        /// Makes the window's icon from the bitmap unless it shows the image already: the view
        /// model may hand a new bitmap of the same image on every read, and each icon made costs
        /// a conversion of its pixels. The icon made before is freed.
        /// </summary>
        private void UpdateIcon(Bitmap bitmap)
        {
            var pixels = GetPixels(bitmap);
            if (_iconPixels != null && pixels.SequenceEqual(_iconPixels))
                return;

            var handle = bitmap.GetHicon();
            var old = _icon;
            try
            {
                using (var icon = Icon.FromHandle(handle))
                    Icon = _icon = (Icon)icon.Clone();
            }
            finally
            {
                WinApi.DestroyIcon(handle);
            }

            _iconPixels = pixels;
            old?.Dispose();
        }

        /// <summary>
        /// The bitmap's size and its pixels as 32-bit ARGB.
        /// </summary>
        private static byte[] GetPixels(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                var pixels = new byte[8 + data.Stride * data.Height];
                BitConverter.GetBytes(data.Width).CopyTo(pixels, 0);
                BitConverter.GetBytes(data.Height).CopyTo(pixels, 4);
                Marshal.Copy(data.Scan0, pixels, 8, data.Stride * data.Height);
                return pixels;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        private void DialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(IDialogViewModel.Caption) ||
                e.PropertyName == nameof(IDialogViewModel.IconBitmap))
            {
                if (InvokeRequired)
                    BeginInvoke(new MethodInvoker(UpdateCaption));
                else
                    UpdateCaption();
            }
        }

        private void DialogViewModel_Closed(object sender, EventArgs e)
        {
            MethodInvoker close = () =>
            {
                DialogResult = (_dialogViewModel?.Result?.IsSuccess ?? false) ? DialogResult.OK : DialogResult.Cancel;
                Close();
            };

            if (InvokeRequired)
                BeginInvoke(close);
            else
                close();
        }
    }
}
