namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Layout kinds of a view; None is the zero value.
    /// </summary>
    public enum ViewKind
    {
        None,
        Regular,
        Banner
    }
}
