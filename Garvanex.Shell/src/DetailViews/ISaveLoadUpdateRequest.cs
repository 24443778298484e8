using CentralServer;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Object that reads itself from a server response and writes itself into an update request.
    /// </summary>
    public interface ISaveLoadUpdateRequest
    {
        /// <summary>
        /// Initializes this object.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="response">The response.</param>
        void Load(ICSObject resource, ObjectResult response);
        /// <summary>
        /// Updates the resource from this instance's knowledge.
        /// </summary>
        /// <param name="request">The request.</param>
        void Save(ICSObject resource, UpdateRequest request);
    }
}
