using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// One page of a detail dialog.
    /// </summary>
    public interface IGarvanexPageViewModel : Garvanex.Infrastructure.Bindings.ICommandViewModel, IChangeable
    {
        /// <summary>
        /// Checks the page and returns whether its data is valid.
        /// </summary>
        bool EnsureIsValid();

        /// <summary>
        /// Obsolete, use <see cref="Activate"/> instead.
        /// </summary>
        bool BeforeCreateUpdateRequest();

        /// <summary>
        /// Indicates if the this page container has valid data to validate.
        /// </summary>
        bool CanValidate { get; }

        /// <summary>
        /// Adds this page's data to the object request.
        /// </summary>
        void FillObjectRequest(ObjectRequestEx request);

        PageViewModelInfo PageViewModelInfo { get; set; }


        /// <summary>
        /// Setup step separate from Activate.
        /// </summary>
        void Initialize();        

        /// <summary>
        /// Shows this page's validation error.
        /// </summary>
        void RaiseValidationError();

        /// <summary>
        /// Links the page to the dialog that owns it.
        /// </summary>
        void SetParent(IGarvanexObjectViewModel viewModel);

        /// <summary>
        /// Allows the page to initialize itself, e.g. the multiple channel bulk edit pages.
        /// It is called after the page is added to the actual pages list.
        /// Do not confuse with <see cref="IGarvanexPageViewModel.Initialize"/> that could be used
        /// to register a property change handler or anything else.
        /// </summary>
        void Activate();

        /// <summary>
        /// Refreshes the page's derived state.
        /// </summary>
        void Update();
    }
}
