using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest
{
    /// <summary>
    /// Base of the matching-list and group set bodies; serialised as JSON like any request.
    /// </summary>
    public abstract class SectionSetRequest : BaseRequest
    {
    }
}
