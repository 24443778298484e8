using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Controls.Controls
{
    /// <summary>
    /// Base of the views: holds a view model and the bindings of its controls to it. Setting
    /// <see cref="ViewModel"/> unbinds the previous view model and binds the new one once the view is loaded
    /// (a view model set before that is bound when the view loads, so it can be filled first); binding raises
    /// <see cref="ViewModelBinding"/> (from <see cref="BindViewModel"/>), unbinding raises
    /// <see cref="ViewModelUnbinding"/> (from <see cref="UnbindViewModel"/>) and then <see cref="ViewModelUnbound"/>.
    /// </summary>
    public class GarvanexXtraView : XtraUserControl, IView
    {
        private object _viewModel;
        private bool _isLoaded;

        public GarvanexXtraView()
        {
            ControlBindings = new ControlBindings(this);
        }

        /// <summary>
        /// Raised while a view model is bound; handlers add the bindings.
        /// </summary>
        public event EventHandler ViewModelBinding;

        /// <summary>
        /// Raised while a view model is unbound; handlers remove the bindings.
        /// </summary>
        public event EventHandler ViewModelUnbinding;

        /// <summary>
        /// Raised after a view model was unbound.
        /// </summary>
        public event EventHandler ViewModelUnbound;

        /// <summary>
        /// Raised after another view model was set, before it is bound.
        /// </summary>
        public event EventHandler ViewModelChanged;

        /// <summary>
        /// The bindings of this view's controls; cleared by the views when they unbind.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlBindings ControlBindings { get; }

        /// <summary>
        /// The type of view model this view accepts; another type is refused when set.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type ViewModelType { get; set; }

        /// <summary>
        /// A view model is set and bound.
        /// </summary>
        [Browsable(false)]
        public bool IsBound { get; private set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object ViewModel
        {
            get => _viewModel;
            set
            {
                if (ReferenceEquals(_viewModel, value))
                    return;

                if (value != null && ViewModelType != null && !ViewModelType.IsInstanceOfType(value))
                    throw new ArgumentException($"{GetType().Name} takes a view model of type {ViewModelType.Name}, not {value.GetType().Name}.", nameof(value));

                Unbind();

                _viewModel = value;
                ViewModelChanged?.Invoke(this, EventArgs.Empty);

                if (_isLoaded)
                    Bind();
            }
        }

        /// <summary>
        /// Unbinds and binds the current view model again, so the views rebuild from it.
        /// </summary>
        public void RebindViewModel()
        {
            Unbind();
            Bind();
        }

        /// <summary>
        /// Adds the bindings of the view model; the base raises <see cref="ViewModelBinding"/>.
        /// </summary>
        protected virtual void BindViewModel()
        {
            ViewModelBinding?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Removes the bindings of the view model; the base raises <see cref="ViewModelUnbinding"/>.
        /// </summary>
        protected virtual void UnbindViewModel()
        {
            ViewModelUnbinding?.Invoke(this, EventArgs.Empty);
        }

        private void Bind()
        {
            if (_viewModel == null || IsBound)
                return;

            IsBound = true;
            BindViewModel();
        }

        private void Unbind()
        {
            if (!IsBound)
                return;

            UnbindViewModel();
            IsBound = false;
            ViewModelUnbound?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _isLoaded = true;
            Bind();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unbind();
                ControlBindings.Clear();
            }

            base.Dispose(disposing);
        }
    }
}
