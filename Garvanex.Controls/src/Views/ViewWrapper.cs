using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Views
{
    /// <summary>
    /// Puts a header (caption, buttons as <see cref="ViewHeaderControlMode"/> says) above another view, so it
    /// can be shown as a page or a dialog. The view model is the wrapped view's.
    /// </summary>
    public class ViewWrapper : GarvanexXtraView, IDialogView
    {
        private readonly GarvanexViewHeaderControl _header;
        private readonly DialogViewFooterControl _footer;
        private Control _view;
        private bool _isFormWrapper;

        public ViewWrapper()
        {
            _header = new GarvanexViewHeaderControl { Dock = DockStyle.Top, Height = 36, Name = "Header", HeaderMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Title };
            _footer = new DialogViewFooterControl { Dock = DockStyle.Bottom, Name = "Footer", Visible = false };
            Controls.Add(_footer);
            Controls.Add(_header);
            Size = new Size(600, 400);
        }

        /// <summary>
        /// The wrapped view (docked to fill).
        /// </summary>
        public Control View
        {
            get => _view;
            set
            {
                if (_view != null)
                    Controls.Remove(_view);

                _view = value;

                if (_view != null)
                {
                    _view.Dock = DockStyle.Fill;
                    // A page's own header gives way to the wrapper's, so its caption shows once.
                    foreach (var header in _view.Controls.OfType<GarvanexViewHeaderControl>().Where(x => x.Dock == DockStyle.Top))
                        header.Visible = false;
                    Controls.Add(_view);
                    _view.BringToFront();
                    if (_view.Width > 0 && _view.Height > 0)
                        Size = new Size(_view.Width, _view.Height + _header.Height + (_footer.Visible ? _footer.Height : 0));
                }
            }
        }

        public string Caption
        {
            get => _header.Text;
            set => _header.Text = value;
        }

        /// <summary>
        /// Which parts of the header show; Ok and OkCancel add the dialog buttons below the view.
        /// </summary>
        public GarvanexViewHeaderControl.ViewHeaderControlMode ViewHeaderControlMode
        {
            get => _header.HeaderMode;
            set
            {
                _header.HeaderMode = value;
                var ok = (value & GarvanexViewHeaderControl.ViewHeaderControlMode.Ok) != 0;
                var okCancel = (value & (GarvanexViewHeaderControl.ViewHeaderControlMode.OkCancel | GarvanexViewHeaderControl.ViewHeaderControlMode.ShowCancelAccept)) != 0;
                // A wrapped dialog view with an OK of its own keeps it: the footer's would close without its command.
                _footer.Visible = (ok || okCancel) && (_view as IDialogView)?.AcceptButton == null;
                _footer.CancelButton.Visible = okCancel;
            }
        }

        /// <summary>
        /// Wraps a whole dialog: the header is the form header.
        /// </summary>
        public bool IsFormWrapper
        {
            get => _isFormWrapper;
            set
            {
                _isFormWrapper = value;
                _header.IsFormHeader = value;
            }
        }

        public override object ViewModel
        {
            get => (_view as IView)?.ViewModel ?? base.ViewModel;
            set
            {
                if (_view is IView view)
                    view.ViewModel = value;
                else
                    base.ViewModel = value;
            }
        }

        /// <summary>
        /// Shows this wrapper as a modal dialog; true when it was accepted.
        /// </summary>
        public ViewDialogResult ShowDialogView()
        {
            return DialogUtils.ShowDialogView(this);
        }

        public IButtonControl AcceptButton => _footer.Visible ? _footer.OkButton : (_view as IDialogView)?.AcceptButton;

        public IButtonControl CancelButton => _footer.Visible && _footer.CancelButton.Visible ? _footer.CancelButton : (_view as IDialogView)?.CancelButton;

        public IDialogViewModel DialogViewModel => (_view as IDialogView)?.DialogViewModel ?? ViewModel as IDialogViewModel;
    }
}
