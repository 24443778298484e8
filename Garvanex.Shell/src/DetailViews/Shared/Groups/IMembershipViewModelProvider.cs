namespace Garvanex.Shell.Views.DetailViews.Shared.Groups
{
    /// <summary>
    /// Provides access to the unified membership view model
    /// </summary>
    public interface IMembershipViewModelProvider
    {
        /// <summary>
        /// Access to the membership view model
        /// </summary>
        MembershipViewModel MembershipViewModel { get; }
    }
}
