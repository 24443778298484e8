/*
 * Provides the page view model base and a wrapper that shows one category of a source's properties
 * as a page. GarvanexPageViewModel gives each page a parent link set by SetParent, plus activation
 * and request hooks that subclasses override. The wrapper keeps the public properties of the
 * source's type whose PageAttribute names the page. It reports changes through the source's
 * category check, and it builds its validation from those of the source's errors that belong to
 * these properties. Source events reset its validation or trigger change detection, so the page
 * follows the source's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews
{
    public abstract partial class GarvanexPageViewModel : ChangeableViewModel, IGarvanexPageViewModel
    {
        public IGarvanexObjectViewModel ParentViewModel { get; private set; }
        public bool IsLoaded { get; set; }

        public bool IsUnloadRequired { get; protected set; }

        public PageViewModelInfo PageViewModelInfo { get; set; }

        public void SetParent(IGarvanexObjectViewModel viewModel)
        {
            ParentViewModel = viewModel;
            // ParentViewModel is set first, so an OnParent override can already read it.
            OnParent(viewModel);
         }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Дополнительные детали sql запроса получения объекта
        /// </summary>
        public virtual void FillObjectRequest(ObjectRequestEx request)
        {
        }

        /// <summary>
        /// Вызывается перед созданием запроса обновления серверного объекта,
        /// по имеющимся в целом заполненному состоянию объекта на клиенте.
        /// </summary>
        public virtual bool BeforeCreateUpdateRequest()
        {
            return true;
        }

        #region  detect changes, validation

        public virtual bool CanValidate
        {
            get { return true; }
        }
        #endregion
        #region Activation

        public void Activate()
        {
            this.OnActivated();
        }

        protected virtual void OnActivated()
        {
        }

        #endregion

        #region Private and protected methods

        protected virtual void OnParent(IGarvanexObjectViewModel viewModel)
        {
        }

        protected GarvanexPageViewModel()
        {
        }

        #endregion
    }

    /// <summary>
    /// GarvanexPageViewModel для вывода страниц ViewModelCategory.
    /// </summary>
    public sealed class GarvanexPageViewModelCategoryWrapper : GarvanexPageViewModel
    {
        private readonly string _page;
        private readonly List<PropertyInfo> _pageProperties;

        private readonly IViewModelCategorySource _source;

        /// <summary>
        /// The page named after its type.
        /// </summary>
        public GarvanexPageViewModelCategoryWrapper(IViewModelCategorySource source, PageViewType page)
            : this(source, page.ToString())
        {
        }

        public GarvanexPageViewModelCategoryWrapper(IViewModelCategorySource source, string page)
        {
            _source = source;
            _page = page;
            // The page counts as changed when the source reports changes for this page's name, and
            // as unchanged when there is no source.
            RegisterGetIsChangedDelegate(() => _source != null && _source.GetHasChanges(page));
            _source.StateChanged += Source_IsChangedChanged;
            _source.DetectingChanges += Source_DetectingChanges;
            _source.Validated += Source_Validated;

            // Keeps public properties of the source's runtime type with an inherited or declared
            // PageAttribute of this name; for page "General", only properties tagged Name
            // "General" are kept.
            var properties = _source?.GetType().GetProperties();
            _pageProperties = new List<PropertyInfo>();
            foreach (PropertyInfo property in properties)
            {
                object[] pageAttributes = property.GetCustomAttributes(typeof(PageAttribute), true);

                if (pageAttributes.OfType<PageAttribute>().Any(x => x.Name == _page))
                {
                    _pageProperties.Add(property);
                }
            }
        }

        public override bool CanValidate
        {
            // False keeps the wrapper out of BaseObjectViewModel's validation sources; its own
            // result comes only from ValidateLocalCore.
            get { return false; }
        }

        protected override ValidationResult ValidateLocalCore()
        {
            return GetCategoryValidationResult();
        }

        private bool IsMyError(ValidationError error)
        {
            // An error belongs to this page if the source raised it on one of the page's
            // properties, or if its source is the value currently held by one of those properties,
            // compared by reference.
            if (error.Source == _source && _pageProperties.Any(p => p.Name == error.PropertyName))
            {
                return true;
            }

            foreach (PropertyInfo pageProperty in _pageProperties)
            {
                // The values are read from the source, whose type declares these properties.
                if (pageProperty.GetValue(_source) == error.Source)
                {
                    return true;
                }
            }

            return false;
        }

        private void Source_DetectingChanges(object sender, EventArgs e)
        {
            DetectChanges();
        }

        private void Source_IsChangedChanged(object sender, EventArgs e)
        {
            // Any state change or validation of the source resets this page's validation, so it
            // follows the source's current errors.
            ResetValidation();
        }

        private void Source_Validated(object sender, ValidationEventArgs e)
        {
            ResetValidation();
        }

        private ValidationResult GetCategoryValidationResult()
        {
            // Starts empty and adds a Clone of each matching error rather than the source's own
            // instance.
            ValidationResult result = new ValidationResult(Array.Empty<ValidationError>());

            foreach (var error in _source.EnsureValidationResult().ValidationErrors.Where(IsMyError))
            {
                result.ValidationErrors.Add(error.Clone());
            }

            return result;
        }
    }
}
