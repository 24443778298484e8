using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// View model with commands and a cached validation result gathered from itself and its
    /// validation sources.
    /// </summary>
    public interface ICommandViewModel : IViewModel, IErrorSource
    {
        event EventHandler Updating;

        event EventHandler StateChanged;

        /// <summary>
        /// Raised when the view model is asked to look for changes again.
        /// </summary>
        event EventHandler DetectingChanges;

        /// <summary>
        /// Raised by <see cref="RaiseValidationError"/> so views can show the current errors.
        /// </summary>
        event EventHandler<ValidationEventArgs> ValidationErrorRaised;

        void NotifyCommands();

        bool EnsureIsValid();

        void RaiseValidationError();
    }

    /// <summary>
    /// Its validation errors are also given per property through IDataErrorInfo, for the views
    /// that mark invalid editors: after <see cref="RaiseValidationError"/>, or at once when
    /// <see cref="Validation"/> is <see cref="ValidationType.SetDataError"/>.
    /// </summary>
    public class CommandViewModel : ViewModel, ICommandViewModel, IDataErrorInfo
    {
        private ValidationResult _validationResult;
        private List<ValidationError> _localErrors = new List<ValidationError>();
        private bool _errorsRaised;

        /// <summary>
        /// When the errors become visible to the views.
        /// </summary>
        public ValidationType Validation { get; set; }

        public event EventHandler DetectingChanges;

        public event EventHandler<ValidationEventArgs> Validated;

        /// <summary>
        /// Raised by <see cref="RaiseValidationError"/> so views can show the current errors.
        /// </summary>
        public event EventHandler<ValidationEventArgs> ValidationErrorRaised;

        /// <summary>
        /// Validity of the cached (or a fresh) result.
        /// </summary>
        public bool IsValid => EnsureValidationResult().IsValid;

        public ValidationResult EnsureValidationResult()
        {
            return _validationResult ?? ValidateAll();
        }

        /// <summary>
        /// Validates afresh; returns whether the result holds no error.
        /// </summary>
        public bool Validate()
        {
            return ValidateAll().IsValid;
        }

        /// <summary>
        /// Validates this view model and every validation source and caches the joined result.
        /// </summary>
        private ValidationResult ValidateAll()
        {
            _localErrors = new List<ValidationError>(ValidateLocalCore()?.ValidationErrors ?? Enumerable.Empty<ValidationError>());
            var errors = new List<ValidationError>(_localErrors);
            foreach (var source in GetValidationSources().Where(x => x != null && !ReferenceEquals(x, this)))
                errors.AddRange(source.EnsureValidationResult().ValidationErrors);

            _validationResult = new ValidationResult(errors);
            Validated?.Invoke(this, new ValidationEventArgs(_validationResult));
            return _validationResult;
        }

        public bool EnsureIsValid()
        {
            return EnsureValidationResult().IsValid;
        }

        /// <summary>
        /// Validates afresh and announces the result to the views that show errors, those of the
        /// validation sources (for example the pages of a dialog) too.
        /// </summary>
        public virtual void RaiseValidationError()
        {
            _errorsRaised = true;
            foreach (var source in GetValidationSources().OfType<ICommandViewModel>().Where(x => !ReferenceEquals(x, this)))
                source.RaiseValidationError();
            var result = ValidateAll();
            ValidationErrorRaised?.Invoke(this, new ValidationEventArgs(result));
        }

        /// <summary>
        /// The most serious message of the property, given by this view model's own rules or about this view model;
        /// those below an error are shown like a warning.
        /// </summary>
        string IDataErrorInfo.this[string columnName] => GetVisibleErrors()
            .Where(x => (ReferenceEquals(x.Source, this) || _localErrors.Contains(x)) && x.PropertyName == columnName && x.Severity > ValidationSeverity.None)
            .OrderByDescending(x => x.Severity).FirstOrDefault()?.Message ?? string.Empty;

        string IDataErrorInfo.Error => GetVisibleErrors().FirstOrDefault(x => x.IsError)?.Message ?? string.Empty;

        private IEnumerable<ValidationError> GetVisibleErrors()
        {
            return _errorsRaised || Validation == ValidationType.SetDataError
                ? EnsureValidationResult().ValidationErrors
                : Enumerable.Empty<ValidationError>();
        }

        /// <summary>
        /// This view model and its validation sources at every depth, each once.
        /// </summary>
        public ISet<IErrorSource> GetValidationSourceTree()
        {
            var found = new HashSet<IErrorSource>();
            AddValidationSources(this, found);
            return found;
        }

        private static void AddValidationSources(IErrorSource source, ISet<IErrorSource> found)
        {
            if (source == null || !found.Add(source) || !(source is CommandViewModel viewModel))
                return;
            foreach (var child in viewModel.GetValidationSources())
                AddValidationSources(child, found);
        }

        /// <summary>
        /// Drops the cached result, so the next query validates again.
        /// </summary>
        protected void ResetValidation()
        {
            _validationResult = null;
        }

        /// <summary>
        /// Asks listeners to look for changes again, then refreshes.
        /// </summary>
        public void DetectChanges()
        {
            DetectingChanges?.Invoke(this, EventArgs.Empty);
            Update();
        }

        /// <summary>
        /// The errors of this view model itself; none by default.
        /// </summary>
        protected virtual ValidationResult ValidateLocalCore()
        {
            return new ValidationResult(null);
        }

        /// <summary>
        /// Other objects whose errors count as errors of this view model.
        /// </summary>
        protected virtual IEnumerable<IErrorSource> GetValidationSources()
        {
            return Enumerable.Empty<IErrorSource>();
        }

        /// <summary>
        /// A changed property may change what is valid, so the cached result is dropped.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            ResetValidation();
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Every refresh may change what is valid, so the cached result is dropped first, with those of the
        /// validation sources, whose rules may read this model (the audit period's end reads its start).
        /// </summary>
        protected override void OnUpdating()
        {
            ResetValidation();
            foreach (var source in GetValidationSources().OfType<CommandViewModel>())
                source.ResetValidation();
            base.OnUpdating();
        }
    }
}
