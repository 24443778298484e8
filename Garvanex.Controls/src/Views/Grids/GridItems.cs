using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors.DXErrorProvider;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Views.Grids
{
    /// <summary>
    /// A grid row that validates itself: the row and each cell show the errors its validator finds.
    /// </summary>
    public interface IValidatableGridItem : INotifyPropertyChanged, IDataErrorInfo
    {
        bool IsValid { get; }

        ValidationResult ValidationResult { get; }

        void Update();
    }

    /// <summary>
    /// Base of validated grid rows: every <see cref="ViewModel.Update"/> runs the validator again, and the
    /// errors are read per property through <see cref="IDataErrorInfo"/>. Without a validator the row is
    /// always valid.
    /// </summary>
    public class ValidatableGridItem : ViewModel, IValidatableGridItem, IDXDataErrorInfo
    {
        private readonly IValidator _validator;
        private ValidationResult _validationResult;

        protected ValidatableGridItem() : this(null)
        {
        }

        public ValidatableGridItem(IValidator validator)
        {
            _validator = validator;
        }

        public ValidationResult ValidationResult => _validationResult ?? (_validationResult = Validate());

        public bool IsValid => ValidationResult.IsValid;

        string IDataErrorInfo.Error => string.Join(Environment.NewLine, ValidationResult.ValidationErrors.Where(x => x.IsError).Select(x => x.Message));

        string IDataErrorInfo.this[string columnName] =>
            string.Join(Environment.NewLine, ValidationResult.ValidationErrors.Where(x => x.PropertyName == columnName).Select(x => x.Message));

        /// <summary>
        /// What the grid shows on a cell: the first error of the property, or else its warnings.
        /// </summary>
        public virtual void GetPropertyError(string propertyName, ErrorInfo info)
        {
            Describe(ValidationResult.ValidationErrors.Where(x => x.PropertyName == propertyName).ToList(), info);
        }

        /// <summary>
        /// What the grid shows on the row: the first error, or else the warnings.
        /// </summary>
        public virtual void GetError(ErrorInfo info)
        {
            Describe(ValidationResult.ValidationErrors.ToList(), info);
        }

        private static void Describe(System.Collections.Generic.IList<ValidationError> errors, ErrorInfo info)
        {
            var error = errors.FirstOrDefault(x => x.IsError);
            if (error != null)
            {
                info.ErrorText = error.Message;
                info.ErrorType = ErrorType.Critical;
            }
            else if (errors.Count > 0)
            {
                info.ErrorText = string.Join(Environment.NewLine, errors.Select(x => x.Message));
                info.ErrorType = ErrorType.Warning;
            }
        }

        protected override void OnUpdating()
        {
            _validationResult = Validate();
            base.OnUpdating();
        }

        private ValidationResult Validate()
        {
            return _validator?.Validate(this) ?? new ValidationResult(Enumerable.Empty<ValidationError>());
        }
    }

    /// <summary>
    /// The index of a list item whose data changed.
    /// </summary>
    public class ListItemUpdatedEventArgs : EventArgs
    {
        public ListItemUpdatedEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
