namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Layout kinds of a view; None is the zero value.
    /// </summary>
    public enum ViewKind
    {
        None,
        Regular,
        Banner,
        /// <summary>
        /// A page whose licensed feature is missing: shown greyed out, without its view model.
        /// </summary>
        Disabled
    }
}
