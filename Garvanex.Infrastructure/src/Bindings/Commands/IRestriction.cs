namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>
    /// A rule that decides whether the current user may use something.
    /// </summary>
    public interface IRestriction
    {
        bool CheckAccess();
    }
}
