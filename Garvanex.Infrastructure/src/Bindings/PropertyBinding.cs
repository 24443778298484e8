using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Links a property of a control with a property of a view model. Model changes are written
    /// into the control; control changes are written back according to the update mode.
    /// </summary>
    internal sealed class PropertyBinding : BindingBase
    {
        private readonly PropertyPath _targetPath;
        private readonly PropertyPath _sourcePath;
        private readonly Func<object, object> _convert;
        private readonly Func<object, object> _convertBack;
        private readonly DataSourceUpdateMode _updateMode;
        private readonly bool _updateTarget;
        private bool _isUpdating;
        private bool _rejected;

        public PropertyBinding(object target, LambdaExpression targetProperty, object source, LambdaExpression sourceProperty,
            Func<object, object> convert, Func<object, object> convertBack, DataSourceUpdateMode updateMode,
            bool updateTarget)
            : base(target, source)
        {
            _convert = convert;
            _convertBack = convertBack;
            _updateMode = updateMode;
            _updateTarget = updateTarget;
            _sourcePath = new PropertyPath(source, sourceProperty);
            _targetPath = new PropertyPath(target, targetProperty);

            if (_updateTarget)
                _sourcePath.Changed += SourcePath_Changed;

            if (_updateMode == DataSourceUpdateMode.OnPropertyChanged || _updateMode == DataSourceUpdateMode.OnValidation && !(target is Control))
                _targetPath.Changed += TargetPath_Changed;
            if (_updateMode != DataSourceUpdateMode.Never && target is Control control)
                control.Validated += Control_Validated;

            UpdateTarget();
        }

        public override string TargetProperty => _targetPath.Name;

        public override string SourceProperty => _sourcePath.Name;

        /// <summary>
        /// The object that holds the bound view model property (the view model itself for a
        /// one-member path).
        /// </summary>
        public object SourceOwner => _sourcePath.Owner;

        /// <summary>
        /// Writes the model value into the control.
        /// </summary>
        public void UpdateTarget()
        {
            if (_isUpdating || !_sourcePath.TryGetValue(out var value))
                return;

            _isUpdating = true;
            try
            {
                _targetPath.TrySetValue(_convert != null ? _convert(value) : value);
            }
            finally
            {
                _isUpdating = false;
            }
        }

        /// <summary>
        /// Writes the control value back into the model; a value that changes the model refreshes
        /// it, so its commands, change marks and validation follow what the user typed.
        /// </summary>
        public void UpdateSource()
        {
            if (_isUpdating || !_targetPath.TryGetValue(out var value))
                return;

            _isUpdating = true;
            try
            {
                _sourcePath.TryGetValue(out var before);
                _rejected = !_sourcePath.TrySetValue(_convertBack != null ? _convertBack(value) : value);
                if (!_rejected && _sourcePath.TryGetValue(out var after) && !Equals(before, after))
                    (Source as ViewModel)?.UpdateState();
            }
            finally
            {
                _isUpdating = false;
            }
        }

        protected override void Detach()
        {
            _sourcePath.Dispose();
            _targetPath.Dispose();
            if (Target is Control control)
                control.Validated -= Control_Validated;
        }

        private void SourcePath_Changed(object sender, EventArgs e)
        {
            OnTargetThread(UpdateTarget);
        }

        private void TargetPath_Changed(object sender, EventArgs e)
        {
            UpdateSource();
        }

        /// <summary>
        /// A control value the model could not take (an emptied box bound to a plain number) gives
        /// way to the model's value once the control is left.
        /// </summary>
        private void Control_Validated(object sender, EventArgs e)
        {
            if (_updateMode == DataSourceUpdateMode.OnValidation)
                UpdateSource();
            if (_rejected)
            {
                _rejected = false;
                UpdateTarget();
            }
        }
    }
}
