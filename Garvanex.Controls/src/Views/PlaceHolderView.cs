using System;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Views
{
    /// <summary>
    /// Shows the view of whatever view model is set: the ViewModelBinding handlers put a view into
    /// <see cref="Control"/>, or, with <see cref="UseDefaultBindings"/>, the view named by the view model's
    /// [View] attribute is made and bound.
    /// </summary>
    public class PlaceHolderView : GarvanexXtraView
    {
        private Control _control;
        private bool _ownsControl;

        /// <summary>
        /// Makes the view of the view model itself (from its [View] attribute) when no handler supplies one.
        /// </summary>
        public bool UseDefaultBindings { get; set; }

        /// <summary>
        /// The view shown (docked to fill); setting another replaces it.
        /// </summary>
        public Control Control
        {
            get => _control;
            set
            {
                if (ReferenceEquals(_control, value))
                    return;

                if (_control != null)
                {
                    Controls.Remove(_control);
                    if (_ownsControl)
                        _control.Dispose();
                }

                _ownsControl = false;
                _control = value;

                if (_control != null)
                {
                    if (_control.Dock == DockStyle.None)
                        _control.Dock = DockStyle.Fill;
                    Controls.Add(_control);
                }
            }
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();

            if (!UseDefaultBindings || _control != null || ViewModel == null)
                return;

            var attribute = ViewModel.GetType().GetCustomAttributes(typeof(ViewAttribute), true).OfType<ViewAttribute>().FirstOrDefault();
            if (attribute?.ViewType == null)
                return;

            var view = (Control)Activator.CreateInstance(attribute.ViewType);
            Control = view;
            _ownsControl = true;
            ((IView)view).ViewModel = ViewModel;
        }

        protected override void UnbindViewModel()
        {
            base.UnbindViewModel();

            if (_ownsControl)
            {
                ((IView)_control).ViewModel = null;
                Control = null;
            }
        }
    }
}
