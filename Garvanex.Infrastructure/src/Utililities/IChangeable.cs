namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// An object that knows whether it differs from its last accepted state.
    /// </summary>
    public interface IChangeable
    {
        bool IsChanged { get; }
    }
}
