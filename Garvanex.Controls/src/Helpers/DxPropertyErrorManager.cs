using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// Shows the validation errors of a view model on the editors bound to it: for each control inside the
    /// container bound to the view model or to one of its validation sources, such as a sub-model (by the
    /// ControlBindings of the views in the container), or to the view model by a WinForms data binding, the
    /// error of the bound property (<see cref="IDataErrorInfo"/> of the bound object) becomes the control's
    /// error text. Errors follow every property change and every validation of the view model.
    /// </summary>
    public class DxPropertyErrorManager : IDisposable
    {
        private readonly Control _container;
        private readonly ErrorProvider _errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private object _dataSource;

        public DxPropertyErrorManager(Control container)
        {
            _container = container;
        }

        /// <summary>
        /// The view model whose errors are shown.
        /// </summary>
        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_dataSource is INotifyPropertyChanged oldSource)
                    oldSource.PropertyChanged -= OnPropertyChanged;
                if (_dataSource is IErrorSource oldErrorSource)
                    oldErrorSource.Validated -= OnValidated;

                _dataSource = value;

                if (_dataSource is INotifyPropertyChanged newSource)
                    newSource.PropertyChanged += OnPropertyChanged;
                if (_dataSource is IErrorSource newErrorSource)
                    newErrorSource.Validated += OnValidated;

                Refresh();
            }
        }

        /// <summary>
        /// Reads the errors again and shows them; a control bound to several properties shows the first error among them.
        /// </summary>
        public void Refresh()
        {
            foreach (var control in GetBoundControls(_container, GetSources()).GroupBy(x => x.Item1))
                SetError(control.Key, control.Select(x => GetError(x.Item2, x.Item3)).FirstOrDefault(x => x.Length > 0) ?? string.Empty);
        }

        private ISet<IErrorSource> GetSources()
        {
            return (_dataSource as CommandViewModel)?.GetValidationSourceTree() ?? new HashSet<IErrorSource>();
        }

        private static string GetError(object source, string propertyName)
        {
            if (!(source is IDataErrorInfo errorInfo) || string.IsNullOrEmpty(propertyName))
                return string.Empty;

            return errorInfo[propertyName] ?? string.Empty;
        }

        private void SetError(Control control, string error)
        {
            if (control is BaseEdit edit)
                edit.ErrorText = error;
            else
                _errorProvider.SetError(control, error);
        }

        private IEnumerable<(Control, object, string)> GetBoundControls(Control parent, ISet<IErrorSource> sources)
        {
            if (parent == null)
                yield break;

            if (parent is GarvanexXtraView view)
            {
                foreach (var binding in view.ControlBindings.Bindings)
                {
                    if (binding.Target is Control target && !string.IsNullOrEmpty(binding.SourceProperty) &&
                        (ReferenceEquals(binding.Source, _dataSource) || binding.Source is IErrorSource source && sources.Contains(source)))
                        yield return (target, binding.Source, binding.SourceProperty);
                }
            }

            foreach (Control control in parent.Controls)
            {
                foreach (Binding binding in control.DataBindings)
                {
                    if (ReferenceEquals(binding.DataSource, _dataSource))
                        yield return (control, _dataSource, binding.BindingMemberInfo.BindingField);
                }

                foreach (var child in GetBoundControls(control, sources))
                    yield return child;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_container.InvokeRequired)
                _container.BeginInvoke(new Action(Refresh));
            else
                Refresh();
        }

        private void OnValidated(object sender, ValidationEventArgs e)
        {
            OnPropertyChanged(sender, null);
        }

        public void Dispose()
        {
            if (_dataSource is INotifyPropertyChanged source)
                source.PropertyChanged -= OnPropertyChanged;
            if (_dataSource is IErrorSource errorSource)
                errorSource.Validated -= OnValidated;

            foreach (var (control, _, _) in GetBoundControls(_container, GetSources()))
                SetError(control, string.Empty);

            _dataSource = null;
            _errorProvider.Dispose();
        }
    }

    /// <summary>
    /// Shows the error of the whole view model (<see cref="IDataErrorInfo.Error"/>) as an error icon with the message
    /// as its tooltip in the top right corner of the container, for errors that no single editor carries.
    /// </summary>
    public class ValidationErrorUiInformer : IDisposable
    {
        private readonly Control _container;
        private readonly ErrorProvider _errorProvider = new ErrorProvider();
        // Mono shows a tooltip of a window that is not active only with ShowAlways.
        private readonly ToolTip _toolTip = new ToolTip { ShowAlways = true };
        private readonly PictureBox _icon;
        private object _dataSource;

        public ValidationErrorUiInformer(Control container)
        {
            _container = container;
            // An error provider draws its icon beside the control, outside a container that fills its dialog.
            _icon = new PictureBox { Image = _errorProvider.Icon.ToBitmap(), Anchor = AnchorStyles.Top | AnchorStyles.Right, Visible = false };
            _icon.Size = _icon.Image.Size;
            _container.Controls.Add(_icon);
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_dataSource is INotifyPropertyChanged oldSource)
                    oldSource.PropertyChanged -= OnPropertyChanged;
                if (_dataSource is IErrorSource oldErrorSource)
                    oldErrorSource.Validated -= OnPropertyChanged;

                _dataSource = value;

                if (_dataSource is INotifyPropertyChanged newSource)
                    newSource.PropertyChanged += OnPropertyChanged;
                if (_dataSource is IErrorSource newErrorSource)
                    newErrorSource.Validated += OnPropertyChanged;

                Show();
            }
        }

        private void Show()
        {
            var error = (_dataSource as IDataErrorInfo)?.Error ?? string.Empty;
            _toolTip.SetToolTip(_icon, error);
            _icon.Location = new System.Drawing.Point(_container.ClientSize.Width - _icon.Width - 2, 2);
            _icon.Visible = error.Length > 0;
            _icon.BringToFront();
        }

        private void OnPropertyChanged(object sender, EventArgs e)
        {
            if (_container.InvokeRequired)
                _container.BeginInvoke(new Action(Show));
            else
                Show();
        }

        public void Dispose()
        {
            if (_dataSource is INotifyPropertyChanged source)
                source.PropertyChanged -= OnPropertyChanged;
            if (_dataSource is IErrorSource errorSource)
                errorSource.Validated -= OnPropertyChanged;

            _dataSource = null;
            _container.Controls.Remove(_icon);
            _icon.Dispose();
            _toolTip.Dispose();
            _errorProvider.Dispose();
        }
    }
}
