namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// When the validation errors of a view model are shown on its editors.
    /// </summary>
    public enum ValidationType
    {
        /// <summary>After the first attempt to apply (RaiseValidationError).</summary>
        OnRaise,

        /// <summary>As soon as they exist, through IDataErrorInfo.</summary>
        SetDataError,

        /// <summary>The plain way: like <see cref="OnRaise"/>, after the first attempt to apply.</summary>
        Simple = OnRaise
    }
}
